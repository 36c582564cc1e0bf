-- Stands in for the cloud web API's database: the tables its @Case_ commands imply.
CREATE TABLE IF NOT EXISTS AuthUsers (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, Account TEXT NOT NULL UNIQUE,
    EmailHash TEXT NOT NULL, PasswordHash TEXT NOT NULL, active INTEGER NOT NULL DEFAULT 1,
    TermsAccepted INTEGER NOT NULL DEFAULT 0, IdP TEXT NOT NULL DEFAULT 'jaltetor', IdPClientIdent TEXT, IdPToken TEXT,
    UserRole TEXT NOT NULL DEFAULT 'customer', LastUpdateUnixTS INTEGER, FailedLoginAttempts INTEGER NOT NULL DEFAULT 0,
    LastLogin TEXT, LockedUntil TEXT, otp TEXT, OtpBackupCode TEXT, sorter INTEGER NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS AuthUsersExtend (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, DisplayName TEXT, Details TEXT, Phone TEXT,
    ActiveUntilDate TEXT, Std_WorkDayTime TEXT, UserRole TEXT, imgJpeg TEXT, imgJpegThumbnail TEXT, AuthUsers_UnixTS TEXT,
    LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS Barber (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, AuthUsers_UnixTS TEXT, LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS Hairstyle (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, DisplayName TEXT, Details TEXT, imgJpeg TEXT,
    imgJpegThumbnail TEXT, AuthUsersExtend_UnixTS TEXT, Price_std INTEGER, HairstyleDuration_std INTEGER,
    PassiveStart_std INTEGER, PassiveDuration_std INTEGER, LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS UserHairstyle (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, AuthUsersExtend_UnixTS TEXT, Hairstyle_UnixTS TEXT,
    Price INTEGER, HairstyleDuration INTEGER, PassiveStart INTEGER, PassiveDuration INTEGER, LastUpdateUnixTS INTEGER);
-- SlotStart and WorkingStart count 5-minute slots from midnight, starting at 0 (08:00 is 96).
CREATE TABLE IF NOT EXISTS Appointment (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, RecordDate TEXT, Details TEXT, SlotStart INTEGER,
    UserHairstyle_UnixTS TEXT, AppointmentStatus INTEGER, AuthUsers_UnixTS TEXT, AuthUsersExtend_UnixTS TEXT,
    LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS WorktimeCompany (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, AuthUsersExtend_UnixTS TEXT, RecordDate TEXT,
    WorkingStart INTEGER, WorkingDuration INTEGER, LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS AbsenceCompany (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, AuthUsersExtend_UnixTS TEXT, RecordDate TEXT,
    AbsenceStart INTEGER, AbsenceDuration INTEGER, AbsenceReason_UnixTS TEXT, LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS AbsenceReason (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, DisplayName TEXT, RGB TEXT, LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS Gallery (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, Details TEXT, imgJpeg TEXT, imgJpegThumbnail TEXT,
    AuthUsersExtend_UnixTS TEXT, Hairstyle_UnixTS TEXT, LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS News (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, DisplayName TEXT, Details TEXT, imgJpeg TEXT,
    imgJpegThumbnail TEXT, RecordDate TEXT, AuthUsersExtend_UnixTS TEXT, LastUpdateUnixTS INTEGER);
CREATE TABLE IF NOT EXISTS AppParameter (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, AuthUsers_UnixTS TEXT, ParameterName TEXT,
    ParameterValue TEXT, Details TEXT, Scope TEXT, LastUpdateUnixTS INTEGER, UNIQUE (AuthUsers_UnixTS, ParameterName));
CREATE TABLE IF NOT EXISTS Todo (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, AuthUsers_UnixTS TEXT, Title TEXT, Text TEXT);
-- SharingStatus: 0 request, 1 accepted, 2 rejected.
CREATE TABLE IF NOT EXISTS SharingUsers (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, AuthUsers_UnixTS TEXT, AuthUsers_ShareTo_UnixTS TEXT, SharingStatus INTEGER,
    Alias TEXT, AliasImgJpegThumbnail TEXT);
CREATE TABLE IF NOT EXISTS AuthUsersTodo (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, UnixTS TEXT NOT NULL UNIQUE, Todo_UnixTS TEXT, AuthUsers_UnixTS TEXT,
    AuthUsers_ShareFrom_UnixTS TEXT, DisplayName TEXT);
CREATE TABLE IF NOT EXISTS Feedback (
    ID INTEGER PRIMARY KEY AUTOINCREMENT, Sender TEXT, Title TEXT, Message TEXT, Created TEXT);
