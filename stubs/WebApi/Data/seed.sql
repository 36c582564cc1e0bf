-- Stands in for the cloud web API's data: a shop to try. Passwords: customer, barber, admin
-- (hashed as SHA-256 of "UnixTS:password"; EmailHash is SHA-256 of the lower-case account).
-- The admin signs in with a one-time code of the authenticator secret JBSWY3DPEHPK3PXP
-- (backup code ADMIN-BACKUP).
INSERT INTO AuthUsers (UnixTS, Account, EmailHash, PasswordHash, UserRole, TermsAccepted, otp, OtpBackupCode) VALUES
    ('1700000000001', 'customer@example.com', 'e233d4a29013e9d87150c6237c6777bedf379ebf1acdc5d6126fec7e8bb74fb5', '281ede2307b57fc4b73a80c75fbe4b828feb91f201966d12d407bd823ff4407f', 'customer', 0, NULL, NULL),
    ('1700000000002', 'alex@example.com', '6db61e6dcbcf2390e4a46af426f26a133a3bee45021422fc7ae86e9136f14110', 'e3864d85b7177ece39b2f6219a22456493ab433c0e7511a8a38307ef9f536234', 'barber', 1, NULL, NULL),
    ('1700000000003', 'admin@example.com', '258d8dc916db8cea2cafb6c3cd0cb0246efe061421dbd83ec3a350428cabda4f', '5c6c92f55c4358090b7a6f34ef41b3a3037bafc3695628bab1606adf3e7fee17', 'admin', 1, 'JBSWY3DPEHPK3PXP', 'ADMIN-BACKUP');

INSERT INTO AuthUsersExtend (UnixTS, DisplayName, Details, Phone, UserRole, imgJpegThumbnail, AuthUsers_UnixTS) VALUES
    ('1700000000101', 'Alex', 'Classic cuts and fades', '+381 11 000 001', 'barber', '', '1700000000002'),
    ('1700000000102', 'Sam', 'Cuts and beards', '+381 11 000 002', 'barber', '', NULL),
    ('1700000000103', 'Robin', 'Shop owner', '+381 11 000 003', 'admin', '', '1700000000003');

INSERT INTO Hairstyle (UnixTS, DisplayName, Details, imgJpeg, imgJpegThumbnail, Price_std, HairstyleDuration_std, PassiveStart_std, PassiveDuration_std) VALUES
    ('1700000000201', 'Classic cut', 'Wash, cut and style', '', '', 1500, 6, 0, 0),
    ('1700000000202', 'Beard trim', 'Trim and shape the beard', '', '', 800, 3, 0, 0),
    ('1700000000203', 'Fade', 'Skin or low fade', '', '', 1800, 9, 0, 0);

-- HairstyleDuration counts 5-minute slots.
INSERT INTO UserHairstyle (UnixTS, AuthUsersExtend_UnixTS, Hairstyle_UnixTS, Price, HairstyleDuration, PassiveStart, PassiveDuration) VALUES
    ('1700000000301', '1700000000101', '1700000000201', 1500, 6, 0, 0),
    ('1700000000302', '1700000000101', '1700000000203', 1800, 9, 0, 0),
    ('1700000000303', '1700000000102', '1700000000201', 1400, 6, 0, 0),
    ('1700000000304', '1700000000102', '1700000000202', 800, 3, 0, 0);

-- Working hours from 30 days ago to 90 days ahead: Alex Monday to Saturday 08:00-12:00 and
-- 13:00-17:00, Sam Tuesday to Saturday 10:00-18:00.
WITH RECURSIVE days(d) AS (SELECT date('now', '-30 day') UNION ALL SELECT date(d, '+1 day') FROM days WHERE d < date('now', '+90 day'))
INSERT INTO WorktimeCompany (UnixTS, AuthUsersExtend_UnixTS, RecordDate, WorkingStart, WorkingDuration)
SELECT 'seed-a1-' || d, '1700000000101', d, 96, 48 FROM days WHERE strftime('%w', d) <> '0'
UNION ALL SELECT 'seed-a2-' || d, '1700000000101', d, 156, 48 FROM days WHERE strftime('%w', d) <> '0'
UNION ALL SELECT 'seed-s-' || d, '1700000000102', d, 120, 96 FROM days WHERE strftime('%w', d) NOT IN ('0', '1');

INSERT INTO AbsenceReason (UnixTS, DisplayName, RGB) VALUES
    ('1700000000401', 'Holiday', '#FF9900'),
    ('1700000000402', 'Sick', '#CC0000');

INSERT INTO Todo (UnixTS, AuthUsers_UnixTS, Title, Text) VALUES
    ('1700000000501', '1700000000001', 'Bring the photo', 'Show Alex the photo of the cut I want.');

INSERT INTO SharingUsers (AuthUsers_UnixTS, AuthUsers_ShareTo_UnixTS, SharingStatus, Alias, AliasImgJpegThumbnail) VALUES
    ('1700000000001', '1700000000002', 1, 'Alex', '');
