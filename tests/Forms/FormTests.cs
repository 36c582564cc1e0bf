/*
 * Drives the Booking, Dashboard and WorkingHours pages through bUnit against a WebApiHost,
 * clicking as a user would. Each test then checks the stored result by calling the Appointment and
 * WorktimeCompany services from the context directly. Slots count five-minute steps from midnight,
 * so 09:00 is slot 9 × 12 = 108 and 08:00 is slot 96. The last two tests need no host: they check
 * the New/More button per role and the exit button's navigation.
 */
using System.Security.Claims;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using p11.UI;
using pE.DbApp.Models;
using Shared.Services.Db;

namespace Tests.Forms;

/// <summary>
/// Booking, the dashboard and the working hours as the routed pages host them, against the web
/// API stand-in.
/// </summary>
public class FormTests
{
    /// <summary>
    /// These are the keys of the barber and the hairstyle the tests book with; FreeSlots and the
    /// saved appointments refer to them, so the host's data must hold rows with these keys.
    /// </summary>
    private const string Alex = "1700000000101", ClassicCutByAlex = "1700000000301";



    /// <summary>
    /// The search starts at tomorrow, so today never counts: called on a Tuesday,
    /// NextWeekday(Tuesday) returns the Tuesday a week later, and weeksAhead adds whole weeks on
    /// top.
    /// </summary>
    private static DateTime NextWeekday(DayOfWeek weekday, int weeksAhead = 0)
    {
        DateTime day = DateTime.Today.AddDays(1);
        while (day.DayOfWeek != weekday) day = day.AddDays(1);
        return day.AddDays(7 * weeksAhead);
    }

    /// <summary>
    /// Loads the free slots of one day for Alex and the classic cut and keeps only each slot's
    /// start, in five-minute steps.
    /// </summary>
    private static async Task<List<int>> FreeSlots(AppTestContext ctx, DateTime day) =>
        (await ctx.Services.GetRequiredService<Appointment>().LoadByRecordDate(new AppointmentModel
        {
            RecordDate = day, UserHairstyle_UnixTS = ClassicCutByAlex, AuthUsersExtend_UnixTS = Alex
        })).out_list.Select(a => a.SlotStart).ToList();

    [Fact]
    public async Task J08_Booking_ABarberHairstyleDayAndTime_SavesTheSlotShownInTheConfirmation()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        DateTime day = NextWeekday(DayOfWeek.Tuesday);
        // The page is rendered with dialogs because the time choice and the confirmation open as
        // dialogs.
        var cut = ctx.RenderWithDialogs<Shared.Pages.Booking>();

        cut.WaitForButton("Alex").Click();
        cut.WaitForButton("Classic cut").Click();
        // A day a week later is chosen first and its 09:00 is seen offered. The dialog is then
        // closed and the cut opened again; the reopened dialog must not still list that day's
        // times.
        cut.WaitForElement("input[type=date]").Change(day.AddDays(7).ToString("yyyy-MM-dd"));
        cut.WaitForButton("09:00");
        cut.WaitForButton("Close").Click();
        cut.WaitForButton("Classic cut").Click();
        Assert.DoesNotContain(cut.FindAll("button"), b => b.TextContent.Trim() == "09:00");
        // Only now is the real day chosen, so the booking lands on the day FreeSlots checks below.
        cut.WaitForElement("input[type=date]").Change(day.ToString("yyyy-MM-dd"));
        cut.WaitForButton("09:00").Click();
        cut.WaitForButton("Save").Click();

        cut.WaitForAssertion(() => Assert.Contains("Confirm Appointment", cut.Markup), TimeSpan.FromSeconds(5));
        Assert.Contains("09:00", cut.FindAll("div[role=dialog]").Last().TextContent);
        // Slot 108 (09:00) is taken after saving, while slot 108 + 6 = 114 (09:30) is still
        // offered, so the booking did not block the rest of the morning.
        Assert.DoesNotContain(9 * 12, await FreeSlots(ctx, day));
        Assert.Contains(9 * 12 + 6, await FreeSlots(ctx, day));
    }

    [Fact]
    public void J08_SavingWithoutADay_ShowsTheError()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        var cut = ctx.RenderWithDialogs<Shared.Pages.Booking>();

        cut.WaitForButton("Alex").Click();
        cut.WaitForButton("Classic cut").Click();
        cut.WaitForButton("Close").Click();
        cut.WaitForButton("Classic cut").Click();
        // Save is pressed although the date input was never changed.
        cut.WaitForButton("Save").Click();

        // Closed and opened again, the time dialog holds no day either.
        cut.WaitForAssertion(() => Assert.Contains("Nullable object must have a value.", cut.Markup), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task J09_Dashboard_CountsTheAppointmentsOfThePeriod_AndFillsTheOccupancyBar()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        // The appointment is placed on a Tuesday at least 14 days back and the other on the next
        // Tuesday, so the period filter has one appointment on each side of today; slot 120 is
        // 10:00.
        DateTime past = DateTime.Today.AddDays(-14);
        while (past.DayOfWeek != DayOfWeek.Tuesday) past = past.AddDays(-1);
        var booked = new AppointmentModel { RecordDate = past, SlotStart = 120, UserHairstyle_UnixTS = ClassicCutByAlex, AuthUsersExtend_UnixTS = Alex };
        // An empty out_err means the direct save succeeded, so a failed save stops the test here
        // rather than later at a wrong count.
        Assert.Equal("", (await ctx.Services.GetRequiredService<Appointment>().Save(booked)).out_err);
        var later = new AppointmentModel { RecordDate = NextWeekday(DayOfWeek.Tuesday), SlotStart = 120, UserHairstyle_UnixTS = ClassicCutByAlex, AuthUsersExtend_UnixTS = Alex };
        Assert.Equal("", (await ctx.Services.GetRequiredService<Appointment>().Save(later)).out_err);

        var cut = ctx.RenderWithDialogs<Shared.Pages.Dashboard>();
        // The count is the first .h2 div's text, or null while the dashboard has not drawn it yet.
        string? Count() => cut.FindAll("div.h2").FirstOrDefault()?.TextContent.Trim();

        cut.WaitForAssertion(() => Assert.Equal("1", Count()), TimeSpan.FromSeconds(5));
        // The second select starts on the option with value 1, which counts one appointment; value
        // 7 then counts none and value 0 counts one again.
        Assert.Equal("1", cut.FindAll("select")[1].QuerySelector("option")!.GetAttribute("value"));
        // Once an appointment is counted, the occupancy bar's width must be above 0%.
        Assert.DoesNotContain("width: 0%", cut.Find(".progress-bar").GetAttribute("style"));
        cut.FindAll("select")[1].Change("7");
        cut.WaitForAssertion(() => Assert.Equal("0", Count()), TimeSpan.FromSeconds(5));
        cut.FindAll("select")[1].Change("0");
        cut.WaitForAssertion(() => Assert.Equal("1", Count()), TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task J10_WorkingHours_ADayTakenOutOfTheWeek_HasNoFreeSlotsAfterSaving()
    {
        using var host = new WebApiHost();
        using var ctx = host.App();
        // Finds this week's Monday. DayOfWeek puts Sunday at 0, so (day + 6) % 7 is the number of
        // days since Monday; on a Sunday that is (0 + 6) % 7 = 6, six days back.
        DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        DateTime tuesday = monday.AddDays(1), wednesday = monday.AddDays(2);
        // Monday also works from 08:20 to 17:30: it starts before the afternoon block and ends after it.
        Assert.Equal("", (await ctx.Services.GetRequiredService<WorktimeCompany>().Save(new WorktimeCompanyModel { RecordDate = monday, AuthUsersExtend_UnixTS = Alex, WorkingStart = 100, WorkingDuration = 110 })).out_err);
        var cut = ctx.RenderWithDialogs<Shared.Pages.WorkingHours>();

        // The test waits for Alex in the list before choosing him, then waits for the week's days
        // and for the third select to hold 18, so nothing is changed before the week has loaded.
        cut.WaitForAssertion(() => Assert.Contains(">Alex<", cut.Markup), TimeSpan.FromSeconds(5));
        cut.Find("select").Change(Alex);
        cut.WaitForAssertion(() => Assert.Contains("Tuesday", cut.Markup), TimeSpan.FromSeconds(5));
        cut.WaitForAssertion(() => Assert.Equal("18", cut.FindAll("select")[2].GetAttribute("value")), TimeSpan.FromSeconds(5));
        // Opening at 06:00 adds both earlier hours, to each day its own.
        cut.FindAll("select")[1].Change("6");
        cut.WaitForButton("Change").Click();
        // The first day card and its hour buttons are looked up anew on every use, because the
        // cards are redrawn and older element references go stale.
        IElement Day(int day) => cut.FindAll(".jaltetor-weekly-time-slots > .card")[day];
        IHtmlCollection<IElement> Hours(int day) => Day(day).QuerySelectorAll(".card-body button");
        // Only the first five characters of each hour button are compared, since the button text
        // may carry more after the time.
        cut.WaitForAssertion(() => Assert.Equal(["06:00", "07:00", "08:00"], Hours(0).Take(3).Select(b => b.TextContent.Trim()[..5])), TimeSpan.FromSeconds(5));
        // The days are redrawn one after another: a click waits for the drawing to settle.
        cut.WaitForAssertion(() => Hours(0)[0].Click(), TimeSpan.FromSeconds(5));
        // Clearing the first day's second checkbox and accepting leaves a red 06:00 - 06:05 badge
        // on that day only; the next day's first hour has no bg-danger mark.
        cut.WaitForAssertion(() => Day(0).QuerySelectorAll("input[type=checkbox]")[1].Change(false), TimeSpan.FromSeconds(5));
        cut.WaitForAssertion(() => Day(0).QuerySelector("button[aria-label='Accept changes']")!.Click(), TimeSpan.FromSeconds(5));
        cut.WaitForAssertion(() => Assert.StartsWith("06:00 - 06:05", Day(0).QuerySelector(".badge.bg-danger")!.TextContent), TimeSpan.FromSeconds(5));
        Assert.DoesNotContain("bg-danger", Hours(1)[0].InnerHtml);
        // This clears the second checkbox of the whole page. After saving the week, Tuesday has no
        // free slots, while Wednesday still offers slot 96 (08:00).
        cut.FindAll("input[type=checkbox]")[1].Change(false);
        // The Save week button is reached only after opening the data management settings.
        cut.WaitForButton("Open the data management settings").Click();
        cut.WaitForButton("Save week").Click();

        cut.WaitForAssertion(() => Assert.Contains("The working hours are saved.", cut.Markup), TimeSpan.FromSeconds(10));
        Assert.Empty(await FreeSlots(ctx, tuesday));
        Assert.Contains(96, await FreeSlots(ctx, wednesday));
    }

    [Fact]
    public void J18_NewMoreButton_IsShownToStaffOnly()
    {
        // A barber with a NameIdentifier sees New/More, while a customer gets markup that is empty
        // even after trimming.
        using var staff = new AppTestContext();
        staff.Auth.SetAuthorized("alex@example.com");
        staff.Auth.SetClaims(new Claim(ClaimTypes.NameIdentifier, "1700000000002"), new Claim(ClaimTypes.Role, "barber"));
        Assert.Contains("New/More", staff.Render<Shared.Pages.Forms.ButtonNewMoreForm>().Markup);

        using var customer = new AppTestContext();
        customer.Auth.SetAuthorized("customer@example.com");
        customer.Auth.SetClaims(new Claim(ClaimTypes.Role, "customer"));
        Assert.Empty(customer.Render<Shared.Pages.Forms.ButtonNewMoreForm>().Markup.Trim());
    }

    [Fact]
    public void ExitButton_LeadsToItsPage_UnlessTheParentHandlesTheClick()
    {
        using var ctx = new AppTestContext();
        // No parent handles the click here, so the button navigates by itself; the relative
        // "booking" resolves against the test context's base address.
        var cut = ctx.Render<Shared.Pages.Forms.ExitButtonForm>(p => p.Add(x => x.NavigateToPage, "booking"));

        cut.Find("button").Click();

        Assert.Equal("http://localhost/booking", ctx.Navigation.Uri);
    }
}
