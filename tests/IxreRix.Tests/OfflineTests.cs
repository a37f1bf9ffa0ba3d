/*
 * Checks the parsing and formatting helpers on fixed strings, with no service or database.
 */
using IxreRix.Classes.AllPS;
using Xunit;

public class OfflineTests
{
    [Fact]
    public void GetResponseMessage_reads_the_first_message_and_code_or_NA()
    {
        // Only the first element's reply_str and reply_cd are read, in that order; the second
        // GetClient is ignored, and missing fields give "NA".
        Assert.Equal(new[] { "Client not found", "3021" },
            clsMessages.GetResponseMessage("<responses><GetClient><client_no>1</client_no><reply_cd>3021</reply_cd><reply_str>Client not found</reply_str></GetClient><GetClient><reply_cd>207</reply_cd></GetClient></responses>"));
        Assert.Equal(new[] { "NA", "NA" }, clsMessages.GetResponseMessage("<responses><GetClient /></responses>"));
    }

    [Fact]
    public void Deserializer_gives_the_OpenAsi_guid_and_reply()
    {
        string[] Response;
        string guid = clsRequests.Deserializer("<responses><OpenAsi><guid>abc-1</guid><def_track_days>3</def_track_days><reply_cd>207</reply_cd><reply_str>done</reply_str></OpenAsi></responses>", out Response);
        Assert.Equal("abc-1", guid);
        Assert.Equal(new[] { "done", "207" }, Response);
    }

    [Fact]
    public void ConvertProm_converts_dates_cents_flags_and_defaults()
    {
        var typed = clsPromissory.ConvertProm(new clsPromissory.Promissory
        {
            create_dt = "20261101", value = "150050", instalment = "99", ifee_perc = "1250", track_cd = "3", allow_tracking = "T", allow_date_chg = "t"
        });
        // Money fields are in cents: "150050" becomes 1500.50, "99" becomes 0.99 and "1250"
        // becomes 12.50. "T" gives true while "t" gives false, and unset fields come back as
        // false, 0, "N" and 0.00.
        Assert.Equal(new System.DateTime(2026, 11, 1), typed.create_dt);
        Assert.Equal(1500.50M, typed.value);
        Assert.Equal(0.99M, typed.instalment);
        Assert.Equal(12.50M, typed.ifee_perc);
        Assert.Equal(3, typed.track_cd);
        Assert.True(typed.allow_tracking);
        Assert.False(typed.allow_date_chg);
        Assert.False(typed.allow_max_inst);
        Assert.Equal(0, typed.pmt_cycle);
        Assert.Equal("N", typed.ifee_type);
        Assert.Equal(0.00M, typed.first_amt);
    }

    [Fact]
    public void CreateLoanNumber_and_CreateDealerNumber_pad_the_id()
    {
        // Loan numbers pad the id to ten digits after "PFN-"; dealer numbers pad it to seven
        // digits after the prefix.
        Assert.Equal("PFN-0000001234", clsPromissory.CreateLoanNumber(1234));
        Assert.Equal("PF0000042", clsEmployer.CreateDealerNumber(42, "PF"));
    }
}
