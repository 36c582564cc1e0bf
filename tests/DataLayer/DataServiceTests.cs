/*
 * Runs each data service the program registers through save, load and delete against one web API
 * host that all tests of the class share, taking an empty out_err as success. Each test takes a
 * context from that host and disposes it, so only what the host stores is shared between tests.
 * Further tests check the free slots the appointment service offers around a booking, guards that
 * return before any HTTP request is sent, failures reported in out_err instead of thrown, and the
 * flags SetMigrationFlags sets for each storage location.
 */
using Microsoft.Extensions.DependencyInjection;
using pE.DbApp.Models;
using pE.Services.Dam;
using pE.Services.SqlClient;
using Shared.Services.Db;

namespace Tests.DataLayer;

/// <summary>
/// Each data service as the program builds it, against the web API stand-in: save, load it back,
/// delete.
/// </summary>
public class DataServiceTests : IClassFixture<WebApiHost>
{
    /// <summary>
    /// Keys written into saved rows as the barber and as the barber's hairstyle link.
    /// </summary>
    private const string Alex = "1700000000101", ClassicCutByAlex = "1700000000301";
    private readonly WebApiHost _host;

    /// <summary>
    /// xUnit hands in the one host made for this class.
    /// </summary>
    public DataServiceTests(WebApiHost host) => _host = host;

    /// <summary>
    /// Resolves the service as the program registers it in that context.
    /// </summary>
    private T Service<T>(AppTestContext ctx) where T : notnull => ctx.Services.GetRequiredService<T>();

    /// <summary>
    /// Save and delete must give an empty out_err. Assert.Single with the predicate fails on zero
    /// as well as on two matches, so isIt must single out the saved row among everything the shared
    /// host holds. After the delete a fresh load must hold no match. isIt runs only after save, so
    /// it sees any key that Save set on the model.
    /// </summary>
    private static async Task RoundTrip<T>(Func<Task<ScalarModel>> save, Func<Task<ReadModel<T>>> load, Func<T, bool> isIt, Func<T, Task<ScalarModel>> delete)
    {
        Assert.Equal("", (await save()).out_err);
        var loaded = await load();
        Assert.Equal("", loaded.out_err);
        T row = Assert.Single(loaded.out_list, x => isIt(x));
        Assert.Equal("", (await delete(row)).out_err);
        Assert.DoesNotContain((await load()).out_list, x => isIt(x));
    }

    [Fact]
    public async Task J11_StaffProfile_SaveLoadDelete()
    {
        using var ctx = _host.App();
        var service = Service<AuthUsersExtend>(ctx);
        var item = new AuthUsersExtendModel { DisplayName = "Kim", UserRole = "barber", Phone = "123" };
        // Name and phone together pick out the saved row.
        await RoundTrip(() => service.Save(item), service.Load, x => x.DisplayName == "Kim" && x.Phone == "123", service.Delete);
    }

    [Fact]
    public async Task J11_Barber_SaveLoadDelete()
    {
        using var ctx = _host.App();
        var service = Service<Barber>(ctx);
        var item = new BarberModel();
        // An empty model, found again by its UnixTS, read after the save.
        await RoundTrip(() => service.Save(item), service.Load, x => x.UnixTS == item.UnixTS, service.Delete);
    }

    [Fact]
    public async Task J12_Hairstyle_SaveLoadDelete_AndItsImage()
    {
        using var ctx = _host.App();
        var service = Service<Hairstyle>(ctx);
        var item = new HairstyleModel { DisplayName = "Buzz cut", imgJpeg = "/9j/4AAQ", Price_std = 900, HairstyleDuration_std = 3 };
        // Saved once first so that its image can be loaded by the same model.
        Assert.Equal("", (await service.Save(item)).out_err);
        Assert.Equal("/9j/4AAQ", (await service.LoadImgJpeg(item)).out_value_str);
        // The round trip saves the same model a second time; Single then also asserts that this
        // left one matching row, not two.
        await RoundTrip(() => service.Save(item), service.Load, x => x.DisplayName == "Buzz cut" && x.Price_std == 900, service.Delete);
    }

    [Fact]
    public async Task J13_BarberHairstyleLink_SaveLoadDelete()
    {
        using var ctx = _host.App();
        var service = Service<UserHairstyle>(ctx);
        // Links the barber to a hairstyle with its own price and duration.
        var item = new UserHairstyleModel { AuthUsersExtend_UnixTS = Alex, Hairstyle_UnixTS = "1700000000202", Price = 700, HairstyleDuration = 3 };
        await RoundTrip(() => service.Save(item), service.Load, x => x.UnixTS == item.UnixTS && x.Price == 700, service.Delete);
    }

    [Fact]
    public async Task J14_AbsenceAndReason_SaveLoadDelete()
    {
        using var ctx = _host.App();
        var reasons = Service<AbsenceReason>(ctx);
        var absences = Service<AbsenceCompany>(ctx);
        var reason = new AbsenceReasonModel { DisplayName = "Training", RGB = "#00AA00" };
        // The reason is round-tripped on its own before the absence.
        await RoundTrip(() => reasons.Save(reason), reasons.Load, x => x.DisplayName == "Training", reasons.Delete);
        var absence = new AbsenceCompanyModel { RecordDate = new DateTime(2030, 1, 7), AbsenceStart = 96, AbsenceDuration = 12, AbsenceReason_UnixTS = "1700000000401" };
        // The model leaves the user key unset, and the row loaded by its date is expected to carry
        // "0" there.
        await RoundTrip(() => absences.Save(absence), () => absences.LoadByRecordDate(new DateTime(2030, 1, 7)), x => x.AbsenceStart == 96 && x.AuthUsersExtend_UnixTS == "0", absences.Delete);
    }

    [Fact]
    public async Task J15_GalleryPicture_SaveLoadDelete_AndItsImage()
    {
        using var ctx = _host.App();
        var service = Service<Gallery>(ctx);
        var item = new GalleryModel { Details = "Fresh fade", imgJpeg = "full", imgJpegThumbnail = "thumb", AuthUsersExtend_UnixTS = Alex };
        // As with the hairstyle, the image is read back before the round trip saves the model
        // again.
        Assert.Equal("", (await service.Save(item)).out_err);
        Assert.Equal("full", (await service.LoadImgJpeg(item)).out_value_str);
        await RoundTrip(() => service.Save(item), service.Load, x => x.Details == "Fresh fade" && x.imgJpegThumbnail == "thumb", service.Delete);
    }

    [Fact]
    public async Task J16_News_SaveLoadDelete()
    {
        using var ctx = _host.App();
        var service = Service<News>(ctx);
        var item = new NewsModel { DisplayName = "New opening hours", Details = "From Monday", RecordDate = new DateTime(2030, 1, 7) };
        await RoundTrip(() => service.Save(item), service.Load, x => x.DisplayName == "New opening hours" && x.RecordDate == new DateTime(2030, 1, 7), service.Delete);
    }

    [Fact]
    public async Task J10_WorkingHours_SaveLoadDelete()
    {
        using var ctx = _host.App();
        var service = Service<WorktimeCompany>(ctx);
        // The working block on 8 January 2030 starts at 96 and lasts 48.
        var item = new WorktimeCompanyModel { RecordDate = new DateTime(2030, 1, 8), AuthUsersExtend_UnixTS = Alex, WorkingStart = 96, WorkingDuration = 48 };
        await RoundTrip(() => service.Save(item), () => service.LoadByRecordDate(new DateTime(2030, 1, 8)), x => x.WorkingStart == 96 && x.WorkingDuration == 48, service.Delete);
    }

    [Fact]
    public async Task J17_Appointment_SaveLoadDelete()
    {
        using var ctx = _host.App();
        var service = Service<Appointment>(ctx);
        // A Tuesday after today, the weekday the slot expectations below are made for.
        var item = new AppointmentModel { RecordDate = NextTuesday(), SlotStart = 160, UserHairstyle_UnixTS = ClassicCutByAlex, AuthUsersExtend_UnixTS = Alex };
        await RoundTrip(() => service.Save(item), service.Load, x => x.UnixTS == item.UnixTS && x.SlotStart == 160, service.Delete);
    }

    [Fact]
    public async Task FreeSlots_LeaveOutTheBookedTime_AndEndWithTheWorkingBlock()
    {
        using var ctx = _host.App();
        var service = Service<Appointment>(ctx);
        // The Tuesday a week later, so this test books on another day than J17. The model has no
        // SlotStart: loading by it lists the free starts.
        var wanted = new AppointmentModel { RecordDate = NextTuesday().AddDays(7), UserHairstyle_UnixTS = ClassicCutByAlex, AuthUsersExtend_UnixTS = Alex };

        var before = (await service.LoadByRecordDate(wanted)).out_list.Select(a => a.SlotStart).ToList();
        // Before any booking the first free start is 96, and 138 is the last that still ends
        // within the working block; 139 is not offered.
        Assert.Equal(96, before.First());
        Assert.Contains(138, before);
        Assert.DoesNotContain(139, before);

        var booked = new AppointmentModel { RecordDate = wanted.RecordDate, SlotStart = 100, UserHairstyle_UnixTS = ClassicCutByAlex, AuthUsersExtend_UnixTS = Alex };
        Assert.Equal("", (await service.Save(booked)).out_err);

        var after = (await service.LoadByRecordDate(wanted)).out_list.Select(a => a.SlotStart).ToList();
        // Starts from 95 to 105 overlap the booking at 100; 106 is the first start after it.
        Assert.DoesNotContain(after, slot => slot >= 95 && slot <= 105);
        Assert.Contains(106, after);
        var again = new AppointmentModel { RecordDate = wanted.RecordDate, SlotStart = 100, UserHairstyle_UnixTS = ClassicCutByAlex, AuthUsersExtend_UnixTS = Alex };
        // Booking a taken start is refused with the case's code, not saved.
        Assert.Equal(WebApi.Cases.SlotNotFree, (await service.Save(again)).out_err);
        var noSlot = new AppointmentModel { RecordDate = wanted.RecordDate, UserHairstyle_UnixTS = ClassicCutByAlex, AuthUsersExtend_UnixTS = Alex };
        // A model with no SlotStart set is refused with the same code.
        Assert.Equal(WebApi.Cases.SlotNotFree, (await service.Save(noSlot)).out_err);
    }

    [Fact]
    public async Task Guards_ReturnWithoutCallingTheWebApi()
    {
        // Counts each request and answers 500, so any request that passes a guard shows up in
        // Calls.
        var counting = new CountingHandler();
        using var ctx = new AppTestContext(AppTestContext.WebApiSettings("http://localhost/"), counting);

        // These models lack the fields their service needs; each save returns an empty out_err
        // without sending anything.
        Assert.Equal("", (await Service<Hairstyle>(ctx).Save(new HairstyleModel())).out_err);
        Assert.Equal("", (await Service<AuthUsersExtend>(ctx).Save(new AuthUsersExtendModel())).out_err);
        Assert.Equal("", (await Service<UserHairstyle>(ctx).Save(new UserHairstyleModel { Hairstyle_UnixTS = "x" })).out_err);
        Assert.Equal("", (await Service<Appointment>(ctx).Save(new AppointmentModel())).out_err);

        // None of the four saves reached the handler.
        Assert.Equal(0, counting.Calls);
    }

    [Fact]
    public async Task FailingCalls_ComeBackInOutErr()
    {
        // The plain context's web API does not answer: load and save report it in out_err instead
        // of throwing.
        using var unreachable = new AppTestContext();
        Assert.NotEqual("", (await Service<Barber>(unreachable).Load()).out_err);
        Assert.NotEqual("", (await Service<Barber>(unreachable).Save(new BarberModel())).out_err);

        using var ctx = _host.App();
        // A case name the web API does not know comes back as "no_case".
        var unknown = await Service<IDamBase>(ctx).Scalar(new Dictionary<string, string> { ["@Case_"] = "Select>>Nothing" });
        Assert.Equal("no_case", unknown.out_err);
        // A news item without a RecordDate is refused.
        Assert.NotEqual("", (await Service<News>(ctx).Save(new NewsModel { DisplayName = "No date" })).out_err);
    }

    [Fact]
    public void SetMigrationFlags_ChooseTheStoreOfTheStorageLocation()
    {
        using var ctx = new AppTestContext();
        var dam = Service<IDamBase>(ctx);
        Dictionary<string, string> Flags(pE.Services.AppState.STORAGE_LOCATION location)
        {
            // Starts with the local flag set, so each case shows what SetMigrationFlags adds and
            // removes.
            var parameters = new Dictionary<string, string> { ["@Case_"] = "x", ["cmd_nosqlite"] = "no_local_query" };
            // Passed by ref, so Flags returns whatever dictionary the call leaves in parameters.
            dam.SetMigrationFlags(ref parameters, location);
            return parameters;
        }

        // LOCAL adds the cloud flag and drops the local one.
        Assert.Equal("no_cloud_query", Flags(pE.Services.AppState.STORAGE_LOCATION.LOCAL)["cmd_nomssql"]);
        Assert.False(Flags(pE.Services.AppState.STORAGE_LOCATION.LOCAL).ContainsKey("cmd_nosqlite"));
        // CLOUD adds no cloud flag.
        Assert.False(Flags(pE.Services.AppState.STORAGE_LOCATION.CLOUD).ContainsKey("cmd_nomssql"));
        // BOTH leaves only @Case_: both flags are gone.
        Assert.Single(Flags(pE.Services.AppState.STORAGE_LOCATION.BOTH));
        // NATIVE keeps the local flag as it was.
        Assert.Equal("no_local_query", Flags(pE.Services.AppState.STORAGE_LOCATION.NATIVE)["cmd_nosqlite"]);
    }

    private static DateTime NextTuesday()
    {
        // Starts from tomorrow, so on a Tuesday this gives the Tuesday a week later; on a Monday
        // it gives tomorrow.
        DateTime day = DateTime.Today.AddDays(1);
        while (day.DayOfWeek != DayOfWeek.Tuesday) day = day.AddDays(1);
        return day;
    }

    private sealed class CountingHandler : HttpMessageHandler
    {
        public int Calls;

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Calls++;
            // Each request fails with 500.
            return Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.InternalServerError));
        }
    }
}
