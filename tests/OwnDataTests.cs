/*
 * Tests the board's data classes with no scene: team and player save and open through XML, team
 * copies, ink save and load with its compression and the static InkPoint.V1x, position
 * abbreviations and sorting, short names and a Bezier curve. The static constructor loads the
 * texts and sport positions once; BoardFileTests relies on this through NewPlayerOfATeam. Static
 * settings such as BoardManager.m_CurrentSport and InkPoint.V1x are set inside the tests that need
 * them, and V1x is set back to 0 afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using Xunit;
using Color = UnityEngine.Color;
using InkPoint = TaldeLin.Prancheta.TPInk.Point;

// The board's data classes through the program's own save, open and ink code.
public class OwnDataTests
{
    /// <summary>
    /// Runs once, before the first use of this class, which can be BoardFileTests calling
    /// NewPlayerOfATeam.
    /// </summary>
    static OwnDataTests()
    {
        DravatiaManager.Initialize(0);
        SportsPositions.LoadPositions();
    }

    /// <summary>
    /// The player is initialised with the team and added to its list, so it reaches the team
    /// through m_TeamModel and the team lists it.
    /// </summary>
    internal static PlayerModel NewPlayerOfATeam(string a_Number, string a_Name)
    {
        TeamModel team = new TeamModel();
        team.Initialize("Home", Color.red, Color.white, Color.blue, TeamModel.JERSEY_STYLE.PLAIN);
        PlayerModel player = new PlayerModel();
        player.Initialize(a_Number, a_Name, team);
        team.AddPlayerModel(player);
        return player;
    }

    [Fact]
    public void PlayerSavedWithItsTeamReadsBack()
    {
        PlayerModel player = NewPlayerOfATeam("10", "Matt Smith");
        TeamModel team = player.m_TeamModel;
        // Every field that the round trip compares is set to a value other than its default.
        player.m_InternalPlayerId = Guid.NewGuid();
        player.m_Position = 5;
        player.m_Lineup = PlayerModel.LineupEnum.SUBS;
        player.m_Age = "23";
        player.m_Notes = "left foot";
        player.m_FC2 = "fast";
        player.m_SkinTone = 1;
        player.bib = new Color(1f, 0f, 0f);
        player.m_PlayerImageBin = new byte[] { 1, 2, 3 };
        TeamModelSort.ResetOrder(team);

        MemoryStream stream = new MemoryStream();
        XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
        Assert.True(FileSaveManager.WriteTeamModel(writer, team, true));
        // Flushed before rewinding, so everything written is in the stream when the reader starts
        // at position 0.
        writer.Flush();
        stream.Position = 0;
        XmlTextReader reader = new XmlTextReader(stream);
        // MoveToContent skips the XML declaration, leaving the reader on the first element, where
        // ReadTeamModelData begins.
        reader.MoveToContent();
        Assert.True(FileOpenManager.ReadTeamModelData(reader, out TeamModel read, true, false));

        PlayerModel back = read.m_PlayerModelList.Single();
        Assert.Equal(new[] { "10", "Matt Smith", "23", "left foot", "fast" }, new[] { back.m_Number, back.m_Name, back.m_Age, back.m_Notes, back.m_FC2 });
        Assert.Equal(player.m_UniqueId, back.m_UniqueId);
        Assert.Equal(player.m_InternalPlayerId, back.m_InternalPlayerId);
        Assert.Equal(5, back.m_Position);
        Assert.Equal(PlayerModel.LineupEnum.SUBS, back.m_Lineup);
        Assert.Equal(1, back.m_SkinTone);
        // The bib was set as (1, 0, 0), and Unity's three-argument Color has alpha 1, so it equals
        // Color.red.
        Assert.Equal(Color.red, back.bib);
        Assert.Equal(player.m_PlayerImageBin, back.m_PlayerImageBin);
        // The player read back refers to the team it was read into.
        Assert.Same(read, back.m_TeamModel);
    }

    [Fact]
    public void CopiedTeamKeepsItsPlayers()
    {
        PlayerModel player = NewPlayerOfATeam("9", "Ana Lima");
        player.m_Position = 2;

        // The copied player keeps its number, name, position and unique id, but belongs to the new
        // team.
        PlayerModel copy = new TeamModel(player.m_TeamModel).m_PlayerModelList.Single();

        Assert.NotSame(player.m_TeamModel, copy.m_TeamModel);
        Assert.Equal(new object[] { "9", "Ana Lima", 2, player.m_UniqueId }, new object[] { copy.m_Number, copy.m_Name, copy.m_Position, copy.m_UniqueId });
    }

    [Fact]
    public void InkIsSavedCompressedAndLoadsBack()
    {
        Ink ink = new Ink();
        // 200 points on the line y = 0.5, with x from 0 up to 0.995; data this regular compresses
        // well.
        InkPoint[] points = Enumerable.Range(0, 200).Select(i => new InkPoint(i / 200f, 0.5f)).ToArray();
        Stroke stroke = ink.CreateStroke(points);
        stroke.DrawingAttributes = new DrawingAttributes { Color = new TaldeLin.Prancheta.TPInk.Color(1f, 0f, 0f), Width = 30f };
        stroke.ExtendedProperties.Add(InkDefines.ARROW_LINE_GUID, 7);
        // V1x is static: it is 0.1 for the save, and 0 or 0.1 for each load. Loading with the same
        // 0.1 gives the points back, while loading with 0 moves the first x from 0 to 0.1 / 1.2,
        // about 0.0833. It is set back to 0 after each step.
        InkPoint.V1x = 0.1f;

        byte[] saved = ink.Save();
        InkPoint.V1x = 0f;
        Stroke fieldRelative = Ink.Load(saved, PersistenceFormat.SolneVanInk, new InkPoint()).Strokes[0];
        InkPoint.V1x = 0.1f;
        Stroke back = Ink.Load(saved, PersistenceFormat.SolneVanInk, new InkPoint()).Strokes[0];
        InkPoint.V1x = 0f;

        // The saved bytes must be shorter than two-thirds of their decompressed size, so
        // compression is actually applied.
        Assert.True(saved.Length < LZF.DeCompressToByteArray(saved).Length * 2 / 3);
        Assert.Equal(points.Select(p => p.X), back.GetPoints().Select(p => p.X), new Near());
        Assert.Equal(0.1f / 1.2f, fieldRelative.GetPoint(0).X, 4);
        Assert.Equal(7, back.ExtendedProperties[InkDefines.ARROW_LINE_GUID].Data);
        Assert.Equal(30f, back.DrawingAttributes.Width);
    }

    // A copy of the ink moves apart from the original, and a stroke without drawing attributes copies too.
    [Fact]
    public void ScalingCopiedInkLeavesTheOriginal()
    {
        Ink ink = new Ink();
        Stroke stroke = ink.CreateStroke(new[] { new InkPoint(0.5f, 0.25f), new InkPoint(1f, 1f) });

        Ink copy = (Ink)ink.Clone();
        // Scaling by 2 doubles the copy's x values (0.5 to 1, 1 to 2); the original stroke must
        // keep 0.5 and 1.
        copy.FixFieldPhotoScale(2f, 2f);

        Assert.Equal(new[] { 0.5f, 1f }, stroke.GetPoints().Select(p => p.X));
        Assert.Equal(new[] { 1f, 2f }, copy.Strokes[0].GetPoints().Select(p => p.X));
    }

    // A copied team keeps a player's photo larger than 20000 bytes.
    [Fact]
    public void CopiedTeamKeepsALargePlayerPhoto()
    {
        PlayerModel player = NewPlayerOfATeam("9", "Ana Lima");
        player.m_PlayerImageBin = new byte[20001];

        Assert.Equal(player.m_PlayerImageBin, new TeamModel(player.m_TeamModel).m_PlayerModelList.Single().m_PlayerImageBin);
    }

    [Fact]
    public void DamagedInkLoadsNothing()
    {
        Ink ink = new Ink();
        ink.CreateStroke(new[] { new InkPoint(0f, 0f), new InkPoint(1f, 1f) });
        byte[] saved = ink.Save();

        // Dropping the last byte makes Load return null rather than throw, and
        // Compressor.DeCompress likewise returns null for these two bytes.
        Assert.Null(Ink.Load(saved.Take(saved.Length - 1).ToArray(), PersistenceFormat.SolneVanInk, new InkPoint()));
        Assert.Null(Compressor.DeCompress(new byte[] { 0x20, 0x05 }));
    }

    [Fact]
    public void PositionAbbreviationsFollowTheSport()
    {
        // Abbreviations depend on the static current sport, so it is set here; position -1 gives
        // an empty string.
        BoardManager.m_CurrentSport = BoardManager.SPORTID.SOCCER;
        Assert.Equal("GK", PlayerModel.GetPositionAbbreviation(0));
        Assert.Equal("C", PlayerModel.GetPositionAbbreviation(10));
        Assert.Equal("", PlayerModel.GetPositionAbbreviation(-1));
        Assert.True(PlayerModel.IsStringPositionAbbreviation("CM"));
        Assert.False(PlayerModel.IsStringPositionAbbreviation("Goalkeeper"));
    }

    // A player without a position (-1) goes after the others, under both position sortings.
    [Fact]
    public void PlayersWithoutAPositionSortLast()
    {
        BoardManager.m_CurrentSport = BoardManager.SPORTID.SOCCER;
        TeamModel team = NewPlayerOfATeam("1", "Keeper").m_TeamModel;
        // The list holds positions 0, -1 and 10 at indices 0, 1 and 2, and GenerateOrder returns
        // indices. By position the order is 0, 10, -1, giving [0, 2, 1]; in reverse it is 10, 0,
        // -1, giving [2, 0, 1], so -1 stays last.
        team.m_PlayerModelList[0].m_Position = 0;
        foreach (int position in new[] { -1, 10 })
        {
            PlayerModel player = new PlayerModel();
            player.Initialize("2", "Player", team);
            player.m_Position = position;
            team.AddPlayerModel(player);
        }

        Assert.Equal(new[] { 0, 2, 1 }, TeamModelSort.GenerateOrder(team.m_PlayerModelList, TeamModel.SORTING.position));
        Assert.Equal(new[] { 2, 0, 1 }, TeamModelSort.GenerateOrder(team.m_PlayerModelList, TeamModel.SORTING.position_reverse));
    }

    [Fact]
    public void ShortNamesOfAPlayer()
    {
        PlayerModel player = new PlayerModel();
        // The double space and the trailing space must not disturb the split: the short name is
        // the first word plus the last word's initial, and the shortest name is the last word. A
        // single word is returned as it is.
        player.Initialize("7", "Matt  Smith ", null);
        Assert.Equal("Matt S.", player.GetShortName());
        Assert.Equal("Smith", player.GetShortestName());
        player.m_Name = "Pele";
        Assert.Equal("Pele", player.GetShortName());
    }

    [Fact]
    public void BezierCurveRunsFromFirstToLastPoint()
    {
        // For these three control points, the middle point of a 3-point curve at t = 0.5 is
        // 0.25·(0,0) + 0.5·(1,2) + 0.25·(2,0) = (1, 1). A curve of one point is just the last
        // control point.
        List<Vector3> control = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 2, 0), new Vector3(2, 0, 0) };
        List<Vector3> curve = BezierCurve.Bezier2D(control, 3);
        Assert.Equal(new[] { control[0], new Vector3(1, 1, 0), control[2] }, curve);
        Assert.Equal(new[] { control[2] }, BezierCurve.Bezier2D(control, 1));
    }

    /// <summary>
    /// Floats count as equal within 1e-5. GetHashCode returns 0 for every value so that near values
    /// are never split by hash; Assert.Equal compares with Equals.
    /// </summary>
    class Near : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-5f; }
        public int GetHashCode(float f) { return 0; }
    }
}
