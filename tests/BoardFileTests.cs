/*
 * Boards are saved to a temporary .tpf file with FileSaveManager.SaveBoards and read back with
 * FileOpenManager.OpenBoardFile, which fills an ArrayList with the board views it finds. Each
 * board test first calls NewScene to build the scene objects and reset BoardManager's static lists
 * and collider bounds. Teams come from OwnDataTests.NewPlayerOfATeam, and TeamModelSort.ResetOrder
 * is called on each team before a board view is made from it. The temp file and the scene are
 * removed after each round trip. The last test checks how ink points, stored from 0 to 1, map onto
 * the field's collider in world space.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using Xunit;
using InkPoint = TaldeLin.Prancheta.TPInk.Point;

// A board in the program's own file format and the ink geometry it is drawn with.
public class BoardFileTests
{
    /// <summary>
    /// Sets both coordinates and the in-field flag, the three values the first test checks after
    /// reopening.
    /// </summary>
    static void Place(ObjectView a_View, float a_X, float a_Y)
    {
        a_View.m_PositionX = a_X;
        a_View.m_PositionY = a_Y;
        a_View.m_InField = true;
    }

    // The scene objects the field model and the opener look up, and the collider bounds BoardManager's constructor takes from the field.
    internal static GameObject NewScene()
    {
        GameObject view = new GameObject("2dView"), field = new GameObject("Campo");
        field.transform.parent = view.transform;
        field.AddComponent<BoxCollider>();
        field.AddComponent<MeshRenderer>();
        new GameObject("SecondBG").transform.parent = field.transform;
        new GameObject("BackGround").AddComponent<MeshRenderer>().transform.parent = view.transform;
        // Fixed bounds the board views are built against: x from -4 over a width of 8, y from 5
        // over a height of 10.
        BoardManager.m_ColliderX = -4f;
        BoardManager.m_ColliderWidth = 8f;
        BoardManager.m_ColliderY = 5f;
        BoardManager.m_ColliderHeight = 10f;
        // New tables and lists on each call, because these are static: otherwise boards added by
        // an earlier test would still be listed and be saved with this one.
        GameObjectManager.m_ObjectModelToObject = new Hashtable();
        BoardManager.m_BoardViewList = new List<BoardView>();
        BoardManager.m_AnimationBoardViewList = new List<BoardView>();
        return view;
    }

    // Items can't be read back here: FileOpenManager adds them through BoardManager.m_GameObjectManager,
    // whose constructor needs Unity assets (Resources "Jerseys/Player Visual Data", "Models/*Prefab") the repo lacks.
    [Fact]
    public void BoardWithPlayersAndInkOpensBackFromItsFile()
    {
        GameObject view = NewScene();
        // (OwnDataTests' set-up loads the texts and sport positions the boards use.)
        TeamModel home = OwnDataTests.NewPlayerOfATeam("10", "Matt Smith").m_TeamModel;
        TeamModel away = OwnDataTests.NewPlayerOfATeam("9", "Ana Lima").m_TeamModel;
        TeamModelSort.ResetOrder(home);
        TeamModelSort.ResetOrder(away);
        // The first board added becomes view 0, which the save leaves out, so the board under test
        // is the second one.
        BoardManager.AddBoardView(new RegularBoardView(home, away));
        BoardView board = new RegularBoardView(home, away);
        BoardManager.AddBoardView(board);
        Place(board.m_TeamView1.m_PlayerViewList[0], 1f, 2f);
        Place(board.m_TeamView2.m_PlayerViewList[0], -2f, -3f);
        InkPoint[] points = { new InkPoint(0.1f, 0.2f), new InkPoint(0.5f, 0.6f), new InkPoint(0.7f, 0.3f) };
        // CreateStroke returns the new stroke, so its drawing attributes can be set in the same
        // expression.
        board.m_InkOverlay.Ink.CreateStroke(points).DrawingAttributes = new DrawingAttributes { Width = 30f };
        // A Guid name keeps each run's file apart in the shared temp folder.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tpf");

        Assert.True(FileSaveManager.SaveBoards(path));
        ArrayList read = new ArrayList();
        Assert.True(FileOpenManager.OpenBoardFile(path, read, null, true, out bool recovered));
        // The player's name must not be found in the file's text, although it comes back from the
        // opened board below.
        Assert.DoesNotContain("Matt Smith", File.ReadAllText(path));
        File.Delete(path);
        // The file and the scene are removed before the checks on what was read, so a failing
        // check there leaves neither behind.
        UnityEngine.Object.DestroyImmediate(view);

        Assert.False(recovered);
        // Single also checks that only the second board was written.
        BoardView back = (BoardView)read.Cast<BoardView>().Single();
        PlayerView player1 = back.m_TeamView1.m_PlayerViewList.Single(), player2 = back.m_TeamView2.m_PlayerViewList.Single();
        // The opened board has its own team model, so the names and positions below come from the
        // file and not from the saved objects.
        Assert.NotSame(home, back.m_TeamView1.m_TeamModel);
        Assert.Equal(new[] { "10", "Matt Smith", "9", "Ana Lima" }, new[] { player1, player2 }.Select(p => (PlayerModel)p.m_ObjectModel).SelectMany(m => new[] { m.m_Number, m.m_Name }));
        Assert.True(player1.m_InField && player2.m_InField);
        // Compared after rounding to 4 decimals, so a coordinate that comes back as 1.00001 still
        // matches 1.
        Assert.Equal(new[] { 1f, 2f, -2f, -3f }, new[] { player1.m_PositionX, player1.m_PositionY, player2.m_PositionX, player2.m_PositionY }.Select(v => (float)Math.Round(v, 4)));
        InkPoint[] backPoints = back.m_InkOverlay.Ink.Strokes.Single().GetPoints();
        // All X values of the three points, then all Y values, compared after rounding to 5
        // decimals.
        Assert.Equal(points.Select(p => p.X).Concat(points.Select(p => p.Y)), backPoints.Select(p => p.X).Concat(backPoints.Select(p => p.Y)).Select(v => (float)Math.Round(v, 5)));
    }

    // Board view 0 is not written, so the project's two boards are views 1 and 2.
    [Fact]
    public void BoardsWhoseTeamsHaveNoPlayersOpenBackFromTheirFile()
    {
        GameObject view = NewScene();
        TeamModel home = OwnDataTests.NewPlayerOfATeam("10", "Matt Smith").m_TeamModel, away = OwnDataTests.NewPlayerOfATeam("9", "Ana Lima").m_TeamModel;
        // Both teams are left with no players, so the boards are saved and opened with empty
        // teams.
        home.m_PlayerModelList.Clear();
        away.m_PlayerModelList.Clear();
        TeamModelSort.ResetOrder(home);
        TeamModelSort.ResetOrder(away);
        for (int i = 0; i < 3; i++)
            BoardManager.AddBoardView(new RegularBoardView(home, away));
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tpf");

        // The save is checked with FileManagerSettings.m_Encrypt on, so the empty teams go through
        // the encrypted file path.
        Assert.True(FileManagerSettings.m_Encrypt && FileSaveManager.SaveBoards(path));
        ArrayList read = new ArrayList();
        Assert.True(FileOpenManager.OpenBoardFile(path, read, null, true, out bool recovered));
        File.Delete(path);
        UnityEngine.Object.DestroyImmediate(view);

        // Three boards added and view 0 left out gives two.
        Assert.Equal(2, read.Count);
        Assert.Empty(((BoardView)read[0]).m_TeamView1.m_TeamModel.m_PlayerModelList);
    }

    // Saves board view 0 (not written) and one board set by a_Set, and returns that board as read back from the file.
    static BoardView SavedAndOpened(Action<BoardView> a_Set)
    {
        GameObject view = NewScene();
        TeamModel home = OwnDataTests.NewPlayerOfATeam("10", "Matt Smith").m_TeamModel, away = OwnDataTests.NewPlayerOfATeam("9", "Ana Lima").m_TeamModel;
        TeamModelSort.ResetOrder(home);
        TeamModelSort.ResetOrder(away);
        BoardManager.AddBoardView(new RegularBoardView(home, away));
        BoardView board = new RegularBoardView(home, away);
        BoardManager.AddBoardView(board);
        a_Set(board);
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tpf");
        // The finally removes the file and the scene even when an assert or the open fails.
        try
        {
            Assert.True(FileSaveManager.SaveBoards(path));
            ArrayList read = new ArrayList();
            Assert.True(FileOpenManager.OpenBoardFile(path, read, null, true, out bool recovered));
            return read.Cast<BoardView>().Single();
        }
        finally
        {
            File.Delete(path);
            UnityEngine.Object.DestroyImmediate(view);
        }
    }

    // A board set to the photo field before any photo was chosen saves, and opens back as the full pitch.
    [Fact]
    public void BoardOnThePhotoFieldWithNoPhotoOpensBackAsTheFullPitch()
    {
        // The photo texture is chosen with no photo set, and the board must still save and come
        // back on the full pitch.
        BoardView back = SavedAndOpened(b => b.m_FieldModel.ChangeFieldTexture(FieldModel.FieldTexture.PHOTO));

        Assert.Equal(FieldModel.FieldTexture.FULL_PITCH, back.m_FieldModel.currentTexture);
    }

    // Trail, godfinger and connector colours keep their value where the decimal separator is a comma.
    [Fact]
    public void TrailGodfingerAndConnectorColoursOpenBackUnderACommaDecimalCulture()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // fr-FR writes 0.5 as "0,5"; the colours must keep their values under it, and the caller's
        // culture is restored in the finally so later tests are unaffected.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            UnityEngine.Color colour = new UnityEngine.Color(0.5f, 0.25f, 0.75f, 0.15f);
            BoardView back = SavedAndOpened(b =>
            {
                // The trail, godfinger and connector are each tied to the first home player's
                // unique id, so each refers to a player on the board.
                Guid player = b.m_TeamView1.m_PlayerViewList[0].m_ObjectModel.m_UniqueId;
                b.m_Trails.AddNewTrail().AddObject(player);
                b.m_Godfingers.AddGodfinger().playerGuid = player;
                b.m_Connectors.AddNewConnector().AddPlayer(player);
                b.m_Trails.trailList[0].color = b.m_Godfingers.godfingerList[0].color = b.m_Connectors.connectors[0].color = colour;
            });

            Assert.Equal(new[] { colour, colour, colour }, new[] { back.m_Trails.trailList.Single().color, back.m_Godfingers.godfingerList.Single().color, back.m_Connectors.connectors.Single().color });
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// Ink x and y run from 0 to 1 across the collider from its top left corner, with y going down:
    /// with the field at (1, 2) and a collider 10 by 6, the corner is (-4, 5), so (0.5, 0.25) lands
    /// at (-4 + 5, 5 - 1.5) = (1, 3.5) and (1, 1) at (6, -1).
    /// </summary>
    [Fact]
    public void InkPointsMapOntoTheFieldFromItsTopLeftCorner()
    {
        GameObject field = new GameObject("InkField");
        field.transform.position = new Vector3(1f, 2f, 0f);
        field.AddComponent<BoxCollider>().size = new Vector3(10f, 6f, 2f);
        InkOverlay overlay = new InkOverlay(field, new Ink(), null);
        InkPoint[] points = { new InkPoint(0f, 0f), new InkPoint(0.5f, 0.25f), new InkPoint(1f, 1f) };
        Stroke stroke = overlay.Ink.CreateStroke(points), dot = overlay.Ink.CreateStroke(points.Take(1).ToArray());
        stroke.DrawingAttributes = dot.DrawingAttributes = new DrawingAttributes();

        Vector3[] world = new StrokeGameObject(stroke, overlay).m_SpacePoints;

        // Every point gets the same z, -1 less InkOverlay.DEFAULT_Z.
        float z = -1f - InkOverlay.DEFAULT_Z;
        Assert.Equal(new[] { new Vector3(-4f, 5f, z), new Vector3(1f, 3.5f, z), new Vector3(6f, -1f, z) }, world);
        // A stroke of a single point gets no world points at all.
        Assert.Null(new StrokeGameObject(dot, overlay).m_SpacePoints);
        UnityEngine.Object.DestroyImmediate(field);
    }
}
