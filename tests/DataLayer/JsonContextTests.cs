/*
 * Checks the JSON type metadata that AotUtility and JsonContext hand to System.Text.Json. List
 * metadata of a registered model reads SQLite-style rows, where numbers, booleans and dates may
 * arrive as strings, numbers or text. A model without registered metadata is refused outright.
 * ScalarModel survives a serialize and deserialize round trip through the context.
 */
using System.Text.Json;
using pE.DbApp.Models;
using pE.Models;
using pE.Services.SqlClient;
using pE.Utility;

namespace Tests.DataLayer;

public class JsonContextTests
{
    [Fact]
    public void GetListTypeInfo_ReadsRowsOfARegisteredModel_WithTheSqliteConverters()
    {
        // The numbers arrive quoted, as text columns deliver them, except WorkingDuration, which
        // is a bare number, so the converters must accept both forms within one row.
        string rows = """
            [{"ID":"7","UnixTS":"a1","RecordDate":"2026-12-14T00:00:00","WorkingStart":"96","WorkingDuration":108,"LastUpdateUnixTS":"1765700000"}]
            """;

        List<WorktimeCompanyModel> list = JsonSerializer.Deserialize(rows, AotUtility.GetListTypeInfo<WorktimeCompanyModel>())!;

        Assert.Equal(7, list[0].ID);
        Assert.Equal(96, list[0].WorkingStart);
        Assert.Equal(1765700000L, list[0].LastUpdateUnixTS);
        Assert.Equal(new DateTime(2026, 12, 14), list[0].RecordDate);
    }

    [Fact]
    public void GetListTypeInfo_Throws_ForAModelWithoutAGate()
    {
        // The call itself throws InvalidOperationException, before any JSON is read, because
        // SharingInfoModel has no list metadata to hand out.
        Assert.Throws<InvalidOperationException>(() => AotUtility.GetListTypeInfo<SharingInfoModel>());
    }

    [Fact]
    public void Converters_ReadSqliteBooleansAndDates()
    {
        // The booleans arrive as 1, "0" and "true", and an empty string in an int column must read
        // as 0.
        string rows = """
            [{"ID":1,"active":1,"TermsAccepted":"0","Int__activateTask":"true","LastLogin":"2026-12-14 09:30:00","FailedLoginAttempts":""}]
            """;

        AuthUsersModel user = JsonSerializer.Deserialize(rows, AotUtility.GetListTypeInfo<AuthUsersModel>())![0];

        Assert.True(user.active);
        Assert.False(user.TermsAccepted);
        Assert.True(user.Int__activateTask);
        Assert.Equal(0, user.FailedLoginAttempts);
        // A date with a space instead of T and no zone is read with offset zero.
        Assert.Equal(new DateTimeOffset(2026, 12, 14, 9, 30, 0, TimeSpan.Zero), user.LastLogin);
    }

    [Fact]
    public void ScalarModel_RoundTripsThroughTheContext()
    {
        string json = JsonSerializer.Serialize(new ScalarModel { out_err = "", out_value_str = "09:00", out_value_bool = true }, JsonContext.Default.ScalarModel);

        ScalarModel result = JsonSerializer.Deserialize(json, JsonContext.Default.ScalarModel)!;

        Assert.Equal("09:00", result.out_value_str);
        Assert.True(result.out_value_bool);
    }
}
