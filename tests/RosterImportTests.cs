using System;
using System.IO;
using System.Linq;
using Xunit;

// The roster CSV import through StoredTeamsManager, as LoadTeamsDialogController.ImportCoroutine calls it.
public class RosterImportTests
{
    [Fact]
    public void PlayersExportedToCsvImportBackAndAMissingFileImportsNothing()
    {
        // (OwnDataTests' set-up loads the texts and sport positions the CSV names.)
        PlayerModel player = OwnDataTests.NewPlayerOfATeam("10", "Matt Smith");
        TeamModel team = player.m_TeamModel;
        PlayerModel second = new PlayerModel();
        second.Initialize("7", "Ana Lima", team);
        team.AddPlayerModel(second);
        player.m_Position = 0;
        second.m_Position = 5;
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");

        Assert.True(StoredTeamsManager.SaveFileTeamCSV(path, team));
        TeamModel read = StoredTeamsManager.LoadCSVFile(path, true, false, true);
        File.Delete(path);

        Assert.Null(StoredTeamsManager.LoadCSVFile(path, true, false, true));
        Assert.Equal(new object[] { "Matt Smith", "10", 0, "Ana Lima", "7", 5 }, read.m_PlayerModelList.SelectMany(p => new object[] { p.m_Name, p.m_Number, p.m_Position }));
    }

    // A row that holds only a name imports that player, with no number, beside the full rows.
    [Fact]
    public void RowWithOnlyANameImportsItsPlayer()
    {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(OwnDataTests).TypeHandle);
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
        File.WriteAllLines(path, new[] { "Matt Smith", "Ana Lima,7" });

        TeamModel read = StoredTeamsManager.LoadCSVFile(path, true, false, true);
        File.Delete(path);

        Assert.Equal(new[] { "Matt Smith", "", "Ana Lima", "7" }, read.m_PlayerModelList.SelectMany(p => new[] { p.m_Name, p.m_Number }));
    }
}
