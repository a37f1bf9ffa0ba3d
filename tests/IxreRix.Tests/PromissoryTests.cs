/*
 * Checks reading promissory notes from the service, and ProcessAuthentications, which turns type
 * 10 notifications for a note into a stored contract. LayByWithReply seeds a client, a lay-by, its
 * LBLookup row, a queued NextReply and a Notifications row pointing at that reply. Processing then
 * writes InteconContract and AgreementPromissory, moves the lay-by and its lookup to the
 * Promissory status, and marks the notification attended by the given user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FinDataLib;
using IxreRix.Classes.AllPS;
using Xunit;

public class PromissoryTests
{
    [Fact]
    public void Notes_are_read_by_id_by_reference_and_as_a_list()
    {
        string guid = Helpers.OpenSession();
        string[] Response;
        // GetPromissoryNote returns the raw string form, and ConvertProm turns it into typed
        // values such as 1500.50 and 1 December 2026.
        clsPromissory.PromissoryTyped note = clsPromissory.ConvertProm(clsPromissory.GetPromissoryNote(guid, "P000000001", out Response));
        Assert.Equal("207", Response[1]);
        Assert.Equal(new object[] { "PFN-0000000001", "ACTIVE", 1500.50M, 125.00M, new DateTime(2026, 12, 1) },
            new object[] { note.loan_ref_no, note.status, note.value, note.instalment, note.first_dt });
        Assert.Equal("P000000002", clsPromissory.GetPromissoryNoteByRef(guid, "PFN-0000000002", out Response).promissory_id);
        clsPromissory.GetPromissoryNote(guid, "NOSUCH", out Response);
        Assert.Equal("3023", Response[1]);
        // The list holds the three notes in order, followed by one entry whose promissory_id is
        // null.
        Assert.Equal(new[] { "P000000001", "P000000002", "P000000003", null }, clsPromissory.GetPromissoryList(guid).Select(x => x.promissory_id));
        Helpers.CloseSession(guid);
    }

    [Fact]
    public void GetPromissoryStatus_gives_a_row_for_each_note_found()
    {
        // GetPromissoryStatus needs no session; an id it cannot find gives no row, so three ids
        // yield two rows.
        var rows = clsPromissory.GetPromissoryStatus(new List<string> { "P000000001", "NOSUCH", "P000000003" }, "tester");
        Assert.Equal(new[] { "P000000001", "P000000003" }, rows.Select(x => x.promissory_id));
        Assert.Equal(new[] { true, false }, rows.Select(x => x.Alert));
        Assert.Equal(50.00M, rows[1].instalment);
    }

    //A lay-by of a stored client, its LBLookup row, a NextReply row and a notification of the type
    static Notification LayByWithReply(string promissory_id, int type)
    {
        // One id serves as the client's UserId and as the LayById of both the lay-by and its
        // LBLookup row.
        int id = Helpers.NextId();
        Helpers.Sql("INSERT INTO ClientUser (UserId, Initials, LastName, InteconEmployerCode) VALUES (@p0, 'T', 'Mokoena', 'PF0000900')", id);
        Helpers.Sql("INSERT INTO LayByAgreement VALUES (@p0, @p0, 'DebitOrder', 1)", id);
        Helpers.Sql("INSERT INTO LBLookup VALUES (@p0, 'Cash', 1)", id);
        // The trailing SELECT LAST_INSERT_ID() makes Sql return the new row's id, which becomes
        // the notification's RecordID.
        int reply = Convert.ToInt32(Helpers.Sql("INSERT INTO NextReply (reply_cd, response_type, response_cd, promissory_id) VALUES ('207', '555', '207', @p0); SELECT LAST_INSERT_ID()", promissory_id));
        int notification = Convert.ToInt32(Helpers.Sql("INSERT INTO Notifications (NotificationType, RecordID, LayByID) VALUES (@p0, @p1, @p2); SELECT LAST_INSERT_ID()", type, reply, id));
        return new Notification { Id = notification, NotificationType = type, RecordID = reply, LayByID = id };
    }

    [Fact]
    public void ProcessAuthentications_records_an_active_note_once()
    {
        Notification orphan = LayByWithReply("P000000001", 10);
        // Without its lay-by, the notification makes the call throw and must stay unattended; the
        // count is compared as 0L because COUNT(*) comes back as a 64-bit value.
        Helpers.Sql("DELETE FROM LayByAgreement WHERE LayById = @p0", orphan.LayByID);
        Assert.ThrowsAny<Exception>(() => clsPromissory.ProcessAuthentications(new List<Notification> { orphan }, "clerk"));
        Assert.Equal(0L, Helpers.Sql("SELECT COUNT(*) FROM Notifications WHERE Id = @p0 AND Attended", orphan.Id));

        Notification first = LayByWithReply("P000000001", 10), second = LayByWithReply("P000000001", 10);
        clsPromissory.ProcessAuthentications(new List<Notification> { first }, "clerk");
        // Two notifications for the same note are processed in turn; the Single calls below prove
        // that only one contract and one link row exist, and the link keeps the first lay-by.
        clsPromissory.ProcessAuthentications(new List<Notification> { second }, "clerk");

        FINDataContext db = new FINDataContext();
        InteconContract contract = db.InteconContracts.Single(x => x.PromissoryID == "P000000001");
        Assert.Equal(new object[] { "C000001", "T", "Mokoena", "PF0000900", "PFN-0000000001", "ACTIVE", 1500.5, 125.0 },
            new object[] { contract.ClientNumber, contract.Initials, contract.Surname, contract.Empl, contract.Reference, contract.Status, contract.Value, contract.InstAmt });
        AgreementPromissory link = db.AgreementPromissories.Single(x => x.PromissoryID == "P000000001");
        Assert.True(link.IsActive);
        Assert.Equal(first.LayByID, link.LayById);
        Assert.Equal((int)enumAgreementStatus.Promissory, db.LayByAgreements.Single(x => x.LayById == first.LayByID).LayByStatusId);
        // LBLookup starts as Cash; processing copies the lay-by's DebitOrder method and sets the
        // Promissory status.
        Assert.Equal("DebitOrder/" + (int)enumAgreementStatus.Promissory, Helpers.Sql("SELECT CONCAT(PaymentMethod, '/', AgreementStatus) FROM LBLookup WHERE LayById = @p0", first.LayByID));
        Assert.Equal("clerk", Helpers.Sql("SELECT AttendedBy FROM Notifications WHERE Id = @p0 AND Attended AND DateFinalized IS NOT NULL", first.Id));
        // The second notification is also marked attended, though only the first is checked for
        // DateFinalized.
        Assert.Equal("clerk", Helpers.Sql("SELECT AttendedBy FROM Notifications WHERE Id = @p0 AND Attended", second.Id));
    }

    [Fact]
    public void ProcessAuthentications_leaves_other_notes_and_types_unattended()
    {
        Notification pending = LayByWithReply("P000000003", 10), other = LayByWithReply("P000000002", 11);
        clsPromissory.ProcessAuthentications(new List<Notification> { pending, other }, "clerk");

        // Neither the notification for P000000003 nor the one of type 11 is attended, no contract
        // is written for P000000003, and its lay-by keeps status 1.
        Assert.Equal(0L, Helpers.Sql("SELECT COUNT(*) FROM Notifications WHERE Id IN (@p0, @p1) AND Attended", pending.Id, other.Id));
        Assert.Equal(0L, Helpers.Sql("SELECT COUNT(*) FROM InteconContract WHERE PromissoryID = 'P000000003'"));
        Assert.Equal(1, new FINDataContext().LayByAgreements.Single(x => x.LayById == pending.LayByID).LayByStatusId);
    }
}
