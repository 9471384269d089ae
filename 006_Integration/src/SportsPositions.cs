/*
 * Holds fixed scene data for a sports field view: collider bounds per field type, camera tables
 * for 4:3 and 16:9 layouts in flat, perspective and inverted perspective variants, and per-sport
 * position names. All data lives in public static fields, so every caller shares the same arrays,
 * and a write through any of them is seen by all other readers. Each camera table has six entries,
 * so one slot number from 0 to 5 can index all of them in parallel, and CameraMapOldIndexes folds
 * a slot onto one of the three slots listed in CameraIndexes. LoadPositions must run before the
 * position, order and coach tables are read, because they stay empty or null until then. The
 * static methods at the end apply fixed bounds to a BoxCollider, or a fixed height and scale to a
 * field object, choosing values by a 4:3 flag.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SportsPositions
{
    /// <summary>
    /// Collider centre and size pairs for each field type. Every size has a Y of 0, so a
    /// BoxCollider given one of these is a flat rectangle with no height.
    /// </summary>
    public static Vector3 SOCCER_COLLIDER_CENTER = new Vector3(0f, 0f, -0.29f);
    public static Vector3 SOCCER_COLLIDER_SIZE = new Vector3(8.65f, 0f, 9.45f);

    public static Vector3 BASKETBALL_COLLIDER_CENTER = new Vector3(0f, 0f, -0.84f);
    public static Vector3 BASKETBALL_COLLIDER_SIZE = new Vector3(9.2f, 0f, 6.92f);

    public static Vector3 FUTSAL_COLLIDER_CENTER = new Vector3(0f, 0f, -0.82608f);
    public static Vector3 FUTSAL_COLLIDER_SIZE = new Vector3(9.25f, 0f, 7.44f);

    public static Vector3 VOLLEY_COLLIDER_CENTER = new Vector3(0f, 0f, -0.94f);
    public static Vector3 VOLLEY_COLLIDER_SIZE = new Vector3(10f, 0f, 7.89f);

    public static Vector3 ICE_HOCKEY_COLLIDER_CENTER = new Vector3(0.01f, 0f, -0.61f);
    public static Vector3 ICE_HOCKEY_COLLIDER_SIZE = new Vector3(8.48f, 0f, 8.2f);

    /// <summary>
    /// Only the X extent differs from the soccer size (10.05 against 8.65). The Z extent is the
    /// same 9.45, and PHOTO_COLLIDER_CENTER equals SOCCER_COLLIDER_CENTER.
    /// </summary>
    public static Vector3 PHOTO_COLLIDER_SIZE = new Vector3(10.05f, 0f, 9.45f);

    public static Vector3 PHOTO_COLLIDER_CENTER = new Vector3(0f, 0f, -0.29f);

    /// <summary>
    /// Six camera slots for the flat 4:3 layout. Slots 1 and 2 share one position and slots 3 and 4
    /// share another, and all six sit at the same Z of -16.
    /// </summary>
    public static Vector3[] CamerasPositions43 = new Vector3[]
    {
        new Vector3(0f, 0f, -16f),
        new Vector3(-6.218919f, 1.539664f, -16f),
        new Vector3(-6.218919f, 1.539664f, -16f),

        new Vector3(4.2f, 1.539664f, -16f),
        new Vector3(4.2f, 1.539664f, -16f),

        new Vector3(0f, 0f, -16f)
    };

    /// <summary>
    /// 16:9 counterpart of CamerasPositions43. It has the same slot layout, with side cameras at
    /// -6.36 and 4.77 on X instead of -6.22 and 4.2.
    /// </summary>
    public static Vector3[] CamerasPositions169 = new Vector3[]
    {
        new Vector3(0f, 0f, -16f),
        new Vector3(-6.361947f, 1.17f, -16f),
        new Vector3(-6.361947f, 1.17f, -16f),

        new Vector3(4.77f, 1.17f, -16f),
        new Vector3(4.77f, 1.17f, -16f),

        new Vector3(0f, 0f, -16f),
    };

    /// <summary>
    /// Perspective positions differ on all three axes per slot. This table must stay index-aligned
    /// with CamerasRotationPerspective, CameraFov43Perspective and CameraFarPerspective, which
    /// describe the same slots.
    /// </summary>
    public static Vector3[] CamerasPositions43Perspective = new Vector3[]
    {
        new Vector3(0.1258774f, -6.119858f, -14.58147f),
        new Vector3(-13.68412f, 1.530144f, -12.38148f),
        new Vector3(-13.68412f, 1.530144f, -12.38148f),

        new Vector3(-5.084122f, 1.530144f, -12.38148f),
        new Vector3(-5.084122f, 11.530144f, -12.38148f),

        new Vector3(0.1258774f, -6.119858f, -14.58147f)
    };

    /// <summary>
    /// Inverted perspective set. It pairs with CamerasRotationPerspectiveInv,
    /// CameraFov43PerspectiveInv and CameraFarPerspectiveInv at the same slot index.
    /// </summary>
    public static Vector3[] CamerasPositions43PerspectiveInv = new Vector3[]
    {
        new Vector3(-18.58412f, 1.530144f, -12.38148f),
        new Vector3(5.215874f, 1.530144f, -12.38148f),
        new Vector3(5.215874f, 1.530144f, -12.38148f),

        new Vector3(13.91588f, 1.530144f, -12.38148f),
        new Vector3(13.91588f, 1.530144f, -12.38148f),

        new Vector3(-18.58412f, 1.530144f, -18.58412f)
    };

    public static Vector3[] CamerasPositions169Perspective = new Vector3[]
    {
        new Vector3(0.06587601f, -6.219856f, -13.68147f),
        new Vector3(-14.98412f, 1.15f, -13.68147f),
        new Vector3(-14.98412f, 1.15f, -13.68147f),

        new Vector3(-5.184124f, 1.15f, -13.68147f),
        new Vector3(-5.184124f, 1.15f, -13.68147f),

        new Vector3(0.06587601f, -6.219856f, -13.68147f)
    };

    public static Vector3[] CamerasPositions169PerspectiveInv = new Vector3[]
    {
        new Vector3(-19.78412f, 1.080139f, -13.68147f),
        new Vector3(5.365875f, 1.15f, -13.68147f),
        new Vector3(5.365875f, 1.15f, -13.68147f),

        new Vector3(15.11588f, 1.15f, -13.68147f),
        new Vector3(15.11588f, 1.15f, -13.68147f),

        new Vector3(-19.78412f, 1.15f, -13.68147f),
    };

    /// <summary>
    /// Photo variants repeat the shape of the camera tables above (six slots, 4:3 and 16:9, flat,
    /// perspective and inverted), but with wider side offsets, for example -7.26 on X in slot 1
    /// against -6.22 for the plain 4:3 table.
    /// </summary>
    public static Vector3[] PhotoCamerasPositions43 = new Vector3[]
    {
        new Vector3(0f, 0f, -16f),
        new Vector3(-7.26f, 1.539664f, -16f),
        new Vector3(-7.26f, 1.539664f, -16f),

        new Vector3(4.9f, 1.539664f, -16f),
        new Vector3(4.9f, 1.539664f, -16f),

        new Vector3(0f, 0f, -16f)
    };

    public static Vector3[] PhotoCamerasPositions169 = new Vector3[]
    {
        new Vector3(0f, 0f, -16f),
        new Vector3(-7.09f, 1.098096f, -16f),
        new Vector3(7.09f, 1.098096f, -16f),

        new Vector3(5.2f, 1.15f, -16f),
        new Vector3(5.2f, 1.15f, -16f),

        new Vector3(0f, 0f, -16f),
    };

    public static Vector3[] PhotoCamerasPositions43Perspective = new Vector3[]
    {
        new Vector3(0.1258774f, -7.24f, -17.11f),
        new Vector3(-15.4f, 1.530144f, -13.4f),
        new Vector3(-15.4f, 1.530144f, -13.4f),

        new Vector3(-5.8f, 1.530144f, -13.9f),
        new Vector3(-5.8f, 11.530144f, -13.9f),

        new Vector3(0.1258774f, -7.24f, -17.11f)
    };

    public static Vector3[] PhotoCamerasPositions43PerspectiveInv = new Vector3[]
    {
        new Vector3(-20.47f, 1.530144f, -13.1f),
        new Vector3(5.9f, 1.530144f, -13.9f),
        new Vector3(5.9f, 1.530144f, -13.9f),

        new Vector3(15.5f, 1.530144f, -13.5f),
        new Vector3(15.5f, 1.530144f, -13.5f),

        new Vector3(-20.47f, 1.530144f, -13.1f)
    };

    public static Vector3[] PhotoCamerasPositions169Perspective = new Vector3[]
    {
        new Vector3(0.06587601f, -6.219856f, -13.68147f),
        new Vector3(-16.2f, 1.080139f, -13.68147f),
        new Vector3(-16.2f, 1.080139f, -13.68147f),

        new Vector3(-4.59f, 1.080139f, -13.68147f),
        new Vector3(-4.59f, 1.080139f, -13.68147f),

        new Vector3(0.06587601f, -6.219856f, -13.68147f)
    };

    public static Vector3[] PhotoCamerasPositions169PerspectiveInv = new Vector3[]
    {
        new Vector3(-21.2f, 1.080139f, -14.2f),
        new Vector3(4.85f, 1.080139f, -13.68147f),
        new Vector3(4.85f, 1.080139f, -13.68147f),

        new Vector3(16.35f, 1.080139f, -13.68147f),
        new Vector3(16.35f, 1.080139f, -13.68147f),

        new Vector3(-21.2f, 1.080139f, -14.2f),
    };

    /// <summary>
    /// Euler-style angles per slot for the flat layouts. Slots 1 to 4 carry a -90 Z turn and slots
    /// 0 and 5 carry none, which matches the pairing of the position tables.
    /// </summary>
    public static Vector3[] CamerasRotation = new Vector3[]
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, -90f),
        new Vector3(0f, 0f, -90f),

        new Vector3(0f, 0f, -90f),
        new Vector3(0f, 0f, -90f),

        new Vector3(0f, 0f, 0f)
    };

    /// <summary>
    /// Unlike CamerasRotation, the perspective rotations also tilt on X in slots 0 and 5 (-19.1)
    /// and turn on Y in slots 1 to 4 (30 or 33).
    /// </summary>
    public static Vector3[] CamerasRotationPerspective = new Vector3[]
    {
        new Vector3(-19.1f, 0f, 0f),
        new Vector3(0f, 30f, -90f),
        new Vector3(0f, 30f, -90f),

        new Vector3(0f, 33f, -90f),
        new Vector3(0f, 33f, -90f),

        new Vector3(-19.1f, 0f, 0f)
    };

    public static Vector3[] CamerasRotationPerspectiveInv = new Vector3[]
    {
        new Vector3(0f, 46.8f, -90f),
        new Vector3(0f, -33f, -270f),
        new Vector3(0f, -33f, -270f),

        new Vector3(0f, -30f, -270f),
        new Vector3(0f, -30f, -270f),

        new Vector3(0f, 46.8f, -90f)
    };

    /// <summary>
    /// Field-of-view values per slot. There is one array per aspect ratio and per variant, all six
    /// long, so a slot index valid for the position tables is valid here too.
    /// </summary>
    public static float[] CameraFov169 = new float[]
    {
        60f,
        50f, 50f,
        50f, 50f,
        60f
    };

    public static float[] CameraFov169Perspective = new float[]
    {
        60f,
        40.6f, 40.6f,
        37.2f, 37.2f,
        60f
    };

    public static float[] CameraFov169PerspectiveInv = new float[]
    {
        41f,
        37.8f, 37.8f,
        39.9f, 39.9f,
        41f
    };

    /// <summary>
    /// Integer codes per slot, with one array for each of the flat, perspective and inverted
    /// variants. The flat and perspective arrays hold identical values.
    /// </summary>
    public static int[] CameraTextAngle = new int[]
    {
        0,
        2, 2,
        2, 2,
        0,
    };

    public static int[] CameraTextAnglePerspective = new int[]
    {
        0,
        2, 2,
        2, 2,
        0,
    };

    public static int[] CameraTextAnglePerspectiveInv = new int[]
    {
        2,
        6, 6,
        6, 6,
        2,
    };

    public static float[] CameraFov43 = new float[]
    {
        60f,
        50f, 50f,
        50f, 50f,
        60f
    };

    public static float[] CameraFov43Perspective = new float[]
    {
        60f,
        47.7f, 47.7f,
        38.9f, 38.9f,
        60f
    };

    public static float[] CameraFov43PerspectiveInv = new float[]
    {
        43f,
        38.9f, 38.9f,
        47.7f, 47.7f,
        43f
    };

    /// <summary>
    /// Far values per slot. In the flat table slot 0 alone differs (2.59 against 20.59 elsewhere),
    /// while the inverted table reverses the perspective pattern in slots 1 to 4: 25 and 22 in
    /// place of 22 and 25.
    /// </summary>
    public static float[] CameraFar = new float[]
    {
        2.59f,
        20.59f,
        20.59f,
        20.59f,
        20.59f,
        20.59f,
    };

    public static float[] CameraFarPerspective = new float[]
    {
        25f,
        22f,
        22f,
        25f,
        25f,
        25f,
    };

    public static float[] CameraFarPerspectiveInv = new float[]
    {
        35f,
        25f,
        25f,
        22f,
        22f,
        35f,
    };

    /// <summary>
    /// The three distinct slots that CameraMapOldIndexes can produce. A list of cameras built from
    /// this array has three entries, not six.
    /// </summary>
    public static int[] CameraIndexes = new int[]
    {
        0,
        1,
        3
    };

    /// <summary>
    /// Folds each of the six slots onto a value in CameraIndexes: slots 1 and 2 give 1, slots 3 and
    /// 4 give 3, and slots 0 and 5 give 0. For example, slot 4 maps to 3.
    /// </summary>
    public static int[] CameraMapOldIndexes = new int[]
    {
        0,
        1, 1,
        3, 3,
        0
    };

    /// <summary>
    /// Scale factor per slot, 1.0 for slots 0 and 5 and 0.72 for the side slots 1 to 4.
    /// </summary>
    public static float[] CameraObjectScales = new float[]
    {
        1.0f,
        0.72f, 0.72f,
        0.72f, 0.72f,
        1.0f,
    };

    /// <summary>
    /// Player rotations per slot, holding the same values as CamerasRotation. The Inv table flips
    /// the side slots from -90 to +90 on Z and gives slots 0 and 5 a -90 turn.
    /// </summary>
    public static Vector3[] CameraPlayerRotation = new Vector3[]
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, -90f),
        new Vector3(0f, 0f, -90f),

        new Vector3(0f, 0f, -90f),
        new Vector3(0f, 0f, -90f),

        new Vector3(0f, 0f, 0f)
    };

    public static Vector3[] CameraPlayerRotationInv = new Vector3[]
    {
        new Vector3(0f, 0f, -90f),
        new Vector3(0f, 0f, 90f),
        new Vector3(0f, 0f, 90f),

        new Vector3(0f, 0f, 90f),
        new Vector3(0f, 0f, 90f),

        new Vector3(0f, 0f, -90f)
    };

    public static Vector3[] CameraObjectsRotation = new Vector3[]
    {
        new Vector3(90f, -180f, 0f),
        new Vector3(0f, -90f, 90f),
        new Vector3(0f, -90f, 90f),

        new Vector3(0f, -90f, 90f),
        new Vector3(0f, -90f, 90f),

        new Vector3(90f, -180f, 0f),
    };

    public static Vector3[] CameraObjectsRotationInv = new Vector3[]
    {
        new Vector3(0f, -90f, 90f),
        new Vector3(0f, -270f, -90f),
        new Vector3(0f, -270f, -90f),

        new Vector3(0f, -270f, -90f),
        new Vector3(0f, -270f, -90f),

        new Vector3(0f, -90f, 90f),
    };

    /// <summary>
    /// Unlike most slot tables here, slots 1 and 2 differ (90 against 270 on Z), so a lookup
    /// through CameraMapOldIndexes would give slot 2 the value of slot 1.
    /// </summary>
    public static Vector3[] CameraTextRotation = new Vector3[]
    {
        Vector3.zero,
        new Vector3(0f, 0f, 90f),
        new Vector3(0f, 0f, 270f),
        new Vector3(0f, 0f, 270f),
        new Vector3(0f, 0f, 270f),
        Vector3.zero
    };

    /// <summary>
    /// Name strings per slot, one array for each layout and variant. Each has six entries, repeated
    /// in pairs the same way as the position tables.
    /// </summary>
    public static string[] CameraThumbs = new string[]
    {
        "ThumbCamera",
        "ThumbCamera1", "ThumbCamera1",
        "ThumbCamera2", "ThumbCamera2",
        "ThumbCamera",
    };

    public static string[] PhotoCameraThumbs169 = new string[]
    {
        "PhotoThumbCamera",
        "PhotoThumbCamera1", "PhotoThumbCamera1",
        "PhotoThumbCamera2", "PhotoThumbCamera2",
        "ThumbCamera",
    };

    public static string[] PhotoCameraThumbs43 = new string[]
    {
        "PhotoThumbCamera",
        "PhotoThumbCamera1_43", "PhotoThumbCamera1_43",
        "PhotoThumbCamera2_43", "PhotoThumbCamera2_43",
        "ThumbCamera",
    };

    public static string[] CameraThumbs169Perspective = new string[]
    {
        "Perspective0_169",
        "Perspective1_169", "Perspective1_169",
        "Perspective2_169", "Perspective2_169",
        "Perspective0_169",

    };

    public static string[] PhotoCameraThumbs169Perspective = new string[]
    {
        "PhotoPerspective0_169",
        "PhotoPerspective1_169", "PhotoPerspective1_169",
        "PhotoPerspective2_169", "PhotoPerspective2_169",
        "PhotoPerspective0_169",

    };

    public static string[] CameraThumbs169PerspectiveInv = new string[]
    {
        "Perspective0_169_inv",
        "Perspective1_169_inv", "Perspective1_169_inv",
        "Perspective2_169_inv", "Perspective2_169_inv",
        "Perspective0_169_inv",
    };

    public static string[] PhotoCameraThumbs169PerspectiveInv = new string[]
    {
        "PhotoPerspective0_169_inv",
        "PhotoPerspective1_169_inv", "PhotoPerspective1_169_inv",
        "PhotoPerspective2_169_inv", "PhotoPerspective2_169_inv",
        "PhotoPerspective0_169_inv",
    };

    public static string[] CameraThumbs43Perspective = new string[]
    {
        "Perspective0_43",
        "Perspective1_43", "Perspective1_43",
        "Perspective2_43", "Perspective2_43",
        "Perspective0_43",
    };

    public static string[] PhotoCameraThumbs43Perspective = new string[]
    {
        "Perspective0_43",
        "PhotoPerspective1_43", "PhotoPerspective1_43",
        "PhotoPerspective2_43", "PhotoPerspective2_43",
        "Perspective0_43",
    };

    public static string[] CameraThumbs43PerspectiveInv = new string[]
    {
        "Perspective0_43_inv",
        "Perspective1_43_inv", "Perspective1_43_inv",
        "Perspective2_43_inv", "Perspective2_43_inv",
        "Perspective0_43_inv",
    };

    public static string[] PhotoCameraThumbs43PerspectiveInv = new string[]
    {
        "PhotoPerspective0_43_inv",
        "PhotoPerspective1_43_inv", "PhotoPerspective1_43_inv",
        "PhotoPerspective2_43_inv", "PhotoPerspective2_43_inv",
        "PhotoPerspective0_43_inv",
    };

    /// <summary>
    /// Indexed by sport number 0 to 8, and filled only by LoadPositions. Until it runs, every
    /// element is null.
    /// </summary>
    public static string[][] SPORTS_POSITIONS = new string[9][];

    /// <summary>
    /// Per-sport arrays of indexes into the matching SPORTS_POSITIONS entry, giving the order in
    /// which positions are listed.
    /// </summary>
    public static int[][] SPORTS_POSITIONS_ORDER = new int[9][];

    /// <summary>
    /// Index of the coach entry inside each sport's SPORTS_POSITIONS array. It stays null until
    /// LoadPositions assigns it.
    /// </summary>
    public static int[] COACH_POSITION_FOR_SPORT;

    /// <summary>
    /// Fills the position names, display orders and coach indexes. It must run before any of these
    /// tables are read, and again whenever the DravatiaText values it copies change, because the
    /// strings are copied at call time.
    /// </summary>
    public static void LoadPositions()
    {
        // Sport 0 has eleven names with the coach last, at index 10. The strings are copied from
        // DravatiaText at this moment, so later changes to those values are not seen here.
        SPORTS_POSITIONS[0] = new string[]
        {
            DravatiaText.SportsPositions.POSITIONS_SOCCER_GK,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_CB,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_SB,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_DM,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_OM,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_F,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_RB,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_LB,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_CM,
            DravatiaText.SportsPositions.POSITIONS_SOCCER_WINGER,
            DravatiaText.SportsPositions.POSITIONS_COACH
        };

        // This is a permutation of 0 to 10. Listing by it gives GK, CB, OM, F, LB, WINGER, SB, DM,
        // RB, CM and then the coach, so the coach stays last.
        SPORTS_POSITIONS_ORDER[0] = new int[]
        {
            0, 1, 4, 5, 7, 9, 2, 3, 6, 8, 10
        };

        // Sport 1 reuses the same array objects as sport 0 instead of copies, so writing an
        // element through either index changes both sports.
        SPORTS_POSITIONS[1] = SPORTS_POSITIONS[0];
        SPORTS_POSITIONS_ORDER[1] = SPORTS_POSITIONS_ORDER[0];

        // In this sport and in sports 3 and 8, the order array is the identity 0 to 5, so names
        // list in declaration order and the coach at index 5 comes last.
        SPORTS_POSITIONS[2] = new string[]
        {
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Goalkeeper,
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Far,
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Half,
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Center,
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Pivot,
            DravatiaText.SportsPositions.POSITIONS_COACH
        };

        SPORTS_POSITIONS_ORDER[2] = new int[]
        {
            0, 1, 2, 3, 4, 5
        };

        SPORTS_POSITIONS[3] = new string[]
        {
            DravatiaText.SportsPositions.POSITIONS_BASKETBALL_Point_Guard,
            DravatiaText.SportsPositions.POSITIONS_BASKETBALL_Shoot_Guard,
            DravatiaText.SportsPositions.POSITIONS_BASKETBALL_Small_Forward,
            DravatiaText.SportsPositions.POSITIONS_BASKETBALL_Power_Forward,
            DravatiaText.SportsPositions.POSITIONS_BASKETBALL_Center,
            DravatiaText.SportsPositions.POSITIONS_COACH
        };

        SPORTS_POSITIONS_ORDER[3] = new int[]
        {
            0, 1, 2, 3, 4, 5
        };

        // Sport 4 lists four futsal names followed by the four handball names used by sport 2. Its
        // coach is at index 8.
        SPORTS_POSITIONS[4] = new string[]
        {
            DravatiaText.SportsPositions.POSITIONS_FUTSAL_Goalkeeper,
            DravatiaText.SportsPositions.POSITIONS_FUTSAL_Defender,
            DravatiaText.SportsPositions.POSITIONS_FUTSAL_Midfielder,
            DravatiaText.SportsPositions.POSITIONS_FUTSAL_Striker,
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Far,
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Half,
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Center,
            DravatiaText.SportsPositions.POSITIONS_HANDBALL_Pivot,
            DravatiaText.SportsPositions.POSITIONS_COACH
        };

        SPORTS_POSITIONS_ORDER[4] = new int[]
        {
            0, 1, 2, 3, 4, 5, 6, 7, 8
        };

        SPORTS_POSITIONS[5] = new string[]
        {
            DravatiaText.SportsPositions.POSITIONS_HOCKEY_Goalie,
            DravatiaText.SportsPositions.POSITIONS_HOCKEY_Defender,
            DravatiaText.SportsPositions.POSITIONS_HOCKEY_Forward,
            DravatiaText.SportsPositions.POSITIONS_COACH
        };

        // Sport 6 shares sport 5's arrays by reference, in the same way as sports 0 and 1.
        SPORTS_POSITIONS[6] = SPORTS_POSITIONS[5];
        
        SPORTS_POSITIONS_ORDER[5] = new int[]
        {
            0, 1, 2, 3
        };

        SPORTS_POSITIONS_ORDER[6] = SPORTS_POSITIONS_ORDER[5];

        SPORTS_POSITIONS[7] = new string[]
        {
            DravatiaText.SportsPositions.RUGBY_POSITION1,
            DravatiaText.SportsPositions.RUGBY_POSITION2,
            DravatiaText.SportsPositions.RUGBY_POSITION34,
            DravatiaText.SportsPositions.RUGBY_POSITION56,
            DravatiaText.SportsPositions.RUGBY_POSITION7,
            DravatiaText.SportsPositions.RUGBY_POSITION8,
            DravatiaText.SportsPositions.RUGBY_POSITION9,
            DravatiaText.SportsPositions.RUGBY_POSITION10,
            DravatiaText.SportsPositions.RUGBY_POSITION11,
            DravatiaText.SportsPositions.RUGBY_POSITION12,
            DravatiaText.SportsPositions.RUGBY_POSITION13,
            DravatiaText.SportsPositions.RUGBY_POSITION14,
            DravatiaText.SportsPositions.RUGBY_POSITION15,
            DravatiaText.SportsPositions.POSITIONS_COACH
        };

        SPORTS_POSITIONS_ORDER[7] = new int[]
        {
            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13
        };

        SPORTS_POSITIONS[8] = new string[]
        {
            DravatiaText.SportsPositions.VOLLEY_POSITION1,
            DravatiaText.SportsPositions.VOLLEY_POSITION25,
            DravatiaText.SportsPositions.VOLLEY_POSITION3,
            DravatiaText.SportsPositions.VOLLEY_POSITION4,
            DravatiaText.SportsPositions.VOLLEY_POSITION6,
            DravatiaText.SportsPositions.POSITIONS_COACH
        };

        SPORTS_POSITIONS_ORDER[8] = new int[]
        {
            0, 1, 2, 3, 4, 5
        };

        // Each value must equal the index of POSITIONS_COACH in the sport's names array. For
        // example, sport 7 has fourteen names, so its coach is 13, and sports 5 and 6 have four
        // names, so theirs is 3. Adding or removing a name means updating this entry.
        COACH_POSITION_FOR_SPORT = new int[]
        {
            10,
            10,
            5,
            5,
            8,
            3,
            3,
            13,
            5
        };
    }

    /// <summary>
    /// Applies the soccer centre and size whatever the field type, overwriting any bounds the
    /// collider already had.
    /// </summary>
    public static void SetFieldColliderBounds(BoxCollider a_Collider)
    {
        a_Collider.center = SportsPositions.SOCCER_COLLIDER_CENTER;
        a_Collider.size = SportsPositions.SOCCER_COLLIDER_SIZE;
    }

    /// <summary>
    /// When newPhotoCollider is true, keeps the soccer centre but uses the wider photo size (10.05
    /// against 8.65 on X). When it is false, falls back to the plain soccer bounds.
    /// </summary>
    public static void SetPhotoFieldColliderBounds(BoxCollider a_Collider, bool newPhotoCollider)
    {
        if (newPhotoCollider)
        {
            a_Collider.center = SportsPositions.SOCCER_COLLIDER_CENTER;
            a_Collider.size = SportsPositions.PHOTO_COLLIDER_SIZE;
        }
        else
        {
            SportsPositions.SetFieldColliderBounds(a_Collider);
        }
    }

    /// <summary>
    /// Sets the field object's local height and replaces its local scale. The 4:3 layout sits
    /// higher (121.2 against 120.86) and uses a smaller scale on all three axes, for example 2.46
    /// against 2.52 on X.
    /// </summary>
    public static void SetFieldTransformForPhoto(GameObject field, bool is43)
    {
        float field_YPosition = is43 ? 121.2f : 120.86f;
        Vector3 field_scale;
        if (is43)
        {
            field_scale = new Vector3(2.459890f, 0.9620000f, 1.6563820f);
        }
        else
        {
            field_scale = new Vector3(2.5213870f, 0.9860500f, 1.6977915f);
        }
        // The height is written through the SetLocalPositionY extension, while the scale replaces
        // the whole localScale vector.
        field.transform.SetLocalPositionY(field_YPosition);
        field.transform.localScale = field_scale;
    }

    /// <summary>
    /// Applies the same heights and scales as SetFieldTransformForPhoto, so a field placed by
    /// either method ends up with identical values for the same is43 flag.
    /// </summary>
    public static void SetFieldTransform(GameObject field, bool is43)
    {
        float field_YPosition = is43 ? 121.2f : 120.86f;
        Vector3 field_scale;
        if (is43)
        {
            field_scale = new Vector3(2.459890f, 0.9620000f, 1.6563820f);
        }
        else
        {
            field_scale = new Vector3(2.5213870f, 0.9860500f, 1.6977915f);
        }
        field.transform.SetLocalPositionY(field_YPosition);
        field.transform.localScale = field_scale;
    }
}
