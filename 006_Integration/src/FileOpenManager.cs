/*
 * Loads board project files. A file is XML, optionally Rijndael-encrypted, and holds a header, two
 * team models, a list of static boards, then animated boards and connector sections. OpenBoardFile
 * uses IsCrypto to detect encryption, then runs a state machine that passes one shared
 * XmlTextReader to ReadBoardData, ReadTeamModelData, ReadBoardListData, ReadAnimatedBoardListData
 * and ReadConnectorsListData in a fixed order; each helper leaves the reader on the node the next
 * step inspects. The header and team readers fill static fields (sport id, team models, goal-swap
 * and colour-order flags) that the later board readers depend on, so they must run first for every
 * file. Boards go either into caller lists or straight into BoardManager, and ink strokes are
 * relinked by RestoreAssociations once loaded. Small Parse and Read helpers turn attribute strings
 * into numbers, colours, vectors, trails and godfingers and report failure through a bool instead
 * of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using Color = UnityEngine.Color;

/// <summary>
/// All members are static. The static fields carry state from the header and team models of the
/// file being opened into the board readers, so the state of one open stays visible to the next,
/// and two opens running in parallel would share it.
/// </summary>
public class FileOpenManager
{
    /// <summary>
    /// Parser states for OpenBoardFile, in the order the file sections must appear. The numbers are
    /// compared, not only matched: the error handlers treat any state greater than Team2Model as
    /// "both team models loaded", so the order of the values must be kept if states are added.
    /// </summary>
    private enum XMLParserState
    {
        Initial = 0,
        Model = 2,
        Team1Model = 3,
        Team2Model = 4,
        BoardList = 5,
        AnimatedBoardList = 6,
        Connectors = 7,
        Finished = 8
    }

    /// <summary>
    /// Sport id from the header. ReadTeamModelData indexes SportsPositions.SPORTS_POSITIONS with it
    /// to bound player positions, so the header must be read before any team model. It keeps the
    /// previous file's value until a header sets it again.
    /// </summary>
    private static int m_SportId;
    /// <summary>
    /// Team models read from the current file. The board readers build each board view they create
    /// per element from these two, and the fields stay set after the open returns, until the next
    /// file replaces them.
    /// </summary>
    private static TeamModel m_TeamModel1;
    private static TeamModel m_TeamModel2;
    /// <summary>
    /// Set only by header version "1.0p" and used to swap the two goal item types when items are
    /// read. It is cleared for every other header version.
    /// </summary>
    private static bool m_InvertGoalsOnOpen;
    /// <summary>
    /// True when the header version string does not end in "p". It selects the reversed colour
    /// order for team colours. It is set only when a version is present, so otherwise it is not
    /// reset per file.
    /// </summary>
    private static bool m_ProjectFromWindows;

    /// <summary>
    /// Scans the file as plain XML for the first element named Promocode, compared ignoring case,
    /// and returns its token attribute. The result is null when the file cannot be opened, when an
    /// XML error comes before the element, when no such element exists, or when the element has no
    /// token attribute. No decryption is tried here.
    /// </summary>
    public static string OpenPromocodeFile(string a_FullPath)
    {
        // Both start as null so the close block below can tell which objects were actually
        // created.
        FileStream fs = null;
        XmlTextReader xmlReader = null;
        string token = null;

        try
        {
            fs = new FileStream(a_FullPath, FileMode.Open, FileAccess.Read);
            xmlReader = new XmlTextReader(fs);
            // With no resolver, external DTDs and entities named in the file are not fetched.
            xmlReader.XmlResolver = null;

            // Whitespace nodes are not reported, so each Read lands on a meaningful node.
            xmlReader.WhitespaceHandling = WhitespaceHandling.None;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name.Equals("Promocode", StringComparison.InvariantCultureIgnoreCase))
                {
                    token = xmlReader.GetAttribute("token");
                    // Only the first matching element counts; later ones are never looked at.
                    break;
                }
            }
        }
        catch { }

        // Closing runs whether reading succeeded or not. The reader is closed first, and the file
        // stream has its own try so a failure closing it is ignored.
        try
        {
            if (xmlReader != null)
            {
                xmlReader.Close();
            }

            if (fs != null)
            {
                try
                {
                    fs.Close();
                }
                catch { }
            }
        }
        catch (Exception XExc)
        {
            Console.WriteLine("Error occurred: {0}", XExc.Message);
        }
        
        return token;
    }

    /// <summary>
    /// Open a new BoardViewList descriptor file.
    /// </summary>
    /// <param name="a_FullPath">Full path to file.</param>
    /// <returns>True if successful, false if not.</returns>
    public static bool OpenBoardFile(string a_FullPath, ArrayList a_BoardList, List<BoardView> a_AnimatedBoardList, bool toList, out bool recovered)
    {
        recovered = false;

        // Stays true until a step fails. It is also the return value, and a false here stops the
        // element loop.
        bool l_ReadResult = true;
        // Tracks which section the next start element must belong to; each step can only move it
        // forward, or back to BoardList after connectors.
        XMLParserState l_PreviousState = XMLParserState.Initial;
        XmlTextReader l_XMLReader = null;
        FileStream fs = null;
        CryptoStream cs = null;

        // V1x and V1y are static on the ink Point type and are set only when loading into the
        // board, before any parsing. Each is half the delta collider size divided by the current
        // collider dimension; for example a delta of 4 and a collider width of 20 gives V1x = 4 /
        // 2 / 20 = 0.1.
        if (!toList)
        {
            TaldeLin.Prancheta.TPInk.Point.V1x = FileManagerSettings.DELTA_COLLIDER_SIZE_X / 2f / BoardManager.m_ColliderWidth;
            TaldeLin.Prancheta.TPInk.Point.V1y = FileManagerSettings.DELTA_COLLIDER_SIZE_Y / 2f / BoardManager.m_ColliderHeight;
        }

        try
        {
            // A missing file returns false before any stream is opened, with recovered left false.
            if (!File.Exists(a_FullPath))
            {
                return false;
            }

            bool p_IsCrypto = false;
            // IsCrypto returns false when the file cannot be opened or read. Otherwise it reports
            // in p_IsCrypto whether the file fails to start with the plain XML declaration.
            if (IsCrypto(a_FullPath, ref p_IsCrypto))
            {
                fs = new FileStream(a_FullPath, FileMode.Open, FileAccess.Read);
                if (p_IsCrypto)
                {
                    // Encrypted files are decrypted on the fly with Rijndael, PKCS7 padding and
                    // the key and IV from FileManagerSettings. The XML reader pulls from the
                    // CryptoStream, so a decryption error can only appear while the XML is being
                    // read, and is caught by the CryptographicException handler below.
                    RijndaelManaged algorithm = new RijndaelManaged();
                    algorithm.Padding = PaddingMode.PKCS7;
                    cs = new CryptoStream(fs, algorithm.CreateDecryptor(FileManagerSettings.Key,
                        FileManagerSettings.IV), CryptoStreamMode.Read);

                    l_XMLReader = new XmlTextReader(cs);
                }
                else
                {
                    l_XMLReader = new XmlTextReader(fs);
                }

                // External entities are not resolved, and Normalization makes the reader normalize
                // line ends and whitespace in attribute values and reject invalid characters.
                l_XMLReader.XmlResolver = null;
                l_XMLReader.Normalization = true;
            }
            else
            {
                // A file that exists but whose start cannot be read makes the open fail without
                // parsing.
                l_ReadResult = false;
            }
        }
        catch (Exception Exc)
        {
            // A failure creating the streams is logged and the open fails. Streams created before
            // the failure are still closed in the block at the end.
            LogUtils.Log("FileOpen: Failed to open stream: " + Exc.Message);
            l_XMLReader = null;
            l_ReadResult = false;
        }

        if (l_XMLReader != null)
        {
            // Whitespace nodes are hidden so that every Read, here and in ReadNextNode, lands on
            // elements, text or end tags.
            l_XMLReader.WhitespaceHandling = WhitespaceHandling.None;
        }
        if (l_ReadResult)
        {
            try
            {
                // Read runs before the result and state checks, so one more node is consumed after
                // a failure or after Finished before the loop ends. Only start elements drive the
                // state machine; text, end tags and other nodes are passed over.
                while (l_XMLReader.Read() && l_ReadResult && l_PreviousState != XMLParserState.Finished)
                {
                    XmlNodeType nType = l_XMLReader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        // The root element must be the board header; any other first element makes
                        // the file invalid.
                        if (l_PreviousState == XMLParserState.Initial)
                        {
                            if (l_XMLReader.Name == FileManagerSettings.BOARD_TAG)
                            {
                                // ReadBoardData sets the sport id and the goal and colour flags
                                // that the team and board readers rely on.
                                l_ReadResult = ReadBoardData(l_XMLReader);
                                if (l_ReadResult)
                                {
                                    l_PreviousState = XMLParserState.Model;
                                }
                            }
                            else
                            {
                                // Not a valid file
                                l_ReadResult = false;
                            }
                        }
                        else if (l_PreviousState == XMLParserState.Model)
                        {
                            // The models container must come straight after the header; the two
                            // team model elements are its children.
                            if (l_XMLReader.Name == FileManagerSettings.MODELS_TAG)
                            {
                                // The container itself has no data; only the state changes, and
                                // the next start element must be the first team model.
                                l_PreviousState = XMLParserState.Team1Model;
                            }
                            else
                            {
                                // Not a valid file
                                l_ReadResult = false;
                            }
                        }
                        else if (l_PreviousState == XMLParserState.Team1Model)
                        {
                            if (l_XMLReader.Name == FileManagerSettings.TEAM_MODEL_TAG)
                            {
                                // The first team model is read with a_FirstTeam true, which picks
                                // the first-team dummy if its player list does not end where
                                // expected.
                                l_ReadResult = ReadTeamModelData(l_XMLReader, out m_TeamModel1, true, true);
                            }
                            else
                            {
                                // Not a valid file
                                l_ReadResult = false;
                            }

                            if (l_ReadResult)
                            {
                                // Only a successful first team moves on; a failure leaves the
                                // state here and the loop ends on the false result.
                                l_PreviousState = XMLParserState.Team2Model;
                            }
                        }
                        else if (l_PreviousState == XMLParserState.Team2Model)
                        {
                            if (l_XMLReader.Name == FileManagerSettings.TEAM_MODEL_TAG)
                            {
                                // The second team is read the same way with a_FirstTeam false; its
                                // model goes into m_TeamModel2.
                                l_ReadResult = ReadTeamModelData(l_XMLReader, out m_TeamModel2, false, true);
                            }
                            else
                            {
                                // Not a valid file
                                l_ReadResult = false;
                            }

                            if (l_ReadResult)
                            {
                                if (!toList)
                                {
                                    // Only when loading into the board are both models handed to
                                    // BoardManager, and this happens before any board element is
                                    // read.
                                    BoardManager.SetTeamModels(m_TeamModel1, m_TeamModel2);
                                }

                                // From here on, failures caught below count as recoverable, since
                                // the state is past Team2Model.
                                l_PreviousState = XMLParserState.BoardList;
                            }
                        }
                        else if (l_PreviousState == XMLParserState.BoardList)
                        {
                            if (l_XMLReader.Name == FileManagerSettings.BOARDLIST_TAG)
                            {
                                // ReadBoardListData reads every regular board and leaves the
                                // reader on the first node it does not handle; the next Read of
                                // this loop then moves past that node.
                                l_ReadResult = ReadBoardListData(l_XMLReader, a_BoardList, toList);
                            }
                            else
                            {
                                // Not a valid file
                                l_ReadResult = false;
                            }

                            if (l_ReadResult)
                            {
                                // When toList is true and no animated list was given, the parse
                                // ends here; otherwise the next start element is checked for
                                // animated boards.
                                if (!toList || a_AnimatedBoardList != null)
                                {
                                    l_PreviousState = XMLParserState.AnimatedBoardList;
                                }
                                else
                                {
                                    l_PreviousState = XMLParserState.Finished;
                                }
                            }
                        }
                        else if (l_PreviousState == XMLParserState.AnimatedBoardList)
                        {
                            // A null animated list ends the parse at the first element after the
                            // board list.
                            if (a_AnimatedBoardList == null)
                            {
                                l_PreviousState = XMLParserState.Finished;
                            }
                            else if (l_XMLReader.Name == FileManagerSettings.ANIMATED_BOARDLIST_TAG)
                            {
                                // The list tag means the reader must first step to the first
                                // animated board, so a_ReadNextNode is true. A bare animated board
                                // element below is already the first board, so no extra step is
                                // taken.
                                l_ReadResult = ReadAnimatedBoardListData(l_XMLReader, a_AnimatedBoardList, true, toList: toList);
                            }
                            else if (l_XMLReader.Name == FileManagerSettings.ANIMATED_BOARDVIEW_TAG)
                            {
                                l_ReadResult = ReadAnimatedBoardListData(l_XMLReader, a_AnimatedBoardList, false, toList: toList);
                            }

                            // The state moves to Connectors even when the element matched neither
                            // animated tag, so such an element is passed over without failing.
                            if (l_ReadResult)
                            {
                                l_PreviousState = XMLParserState.Connectors;
                            }
                        }
                        else if (l_PreviousState == XMLParserState.Connectors)
                        {
                            if (l_XMLReader.Name == FileManagerSettings.CONNECTORSLIST_TAG)
                            {
                                // Same pattern as the animated tags: the list tag is stepped into
                                // first, while a bare connectors element is handled where the
                                // reader stands.
                                l_ReadResult = ReadConnectorsListData(l_XMLReader, true);
                            }

                            else if (l_XMLReader.Name == FileManagerSettings.CONNECTORS_TAG)
                            {
                                l_ReadResult = ReadConnectorsListData(l_XMLReader, false);
                            }
                            else
                            {
                                // Any element other than the two connector tags ends the parse.
                                // The next check leaves the Finished state in place, so the loop
                                // condition ends the loop.
                                l_PreviousState = XMLParserState.Finished;
                            }

                            // After a connectors section the machine returns to BoardList, so a
                            // further board list element is accepted, while any other element
                            // fails the file there.
                            if (l_ReadResult && l_PreviousState != XMLParserState.Finished)
                            {
                                l_PreviousState = XMLParserState.BoardList;
                            }
                        }
                    }
                }
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // Reached when decryption fails during reading, for example with bad padding at
                // the end of the data.
                LogUtils.Log("FileOpen: Error: " + l_PreviousState + " - " + e.Message);
                LogUtils.Log("Stack: " + e.StackTrace);

                // Past Team2Model means both teams are loaded and at least the board list stage
                // was entered. The boards read so far are kept and the open reports success with
                // recovered set. Earlier failures make the open fail.
                if (l_PreviousState > XMLParserState.Team2Model)
                {
                    recovered = true;
                    l_ReadResult = true;
                }
                else
                {
                    recovered = false;
                }
            }
            catch (Exception e)
            {
                // Every other exception gets the same recovery rule, including those thrown by
                // int.Parse, bool.Parse, new Guid or indexing inside the readers.
                LogUtils.Log("FileOpen: Error: " + l_PreviousState + " - " + e.Message);
                LogUtils.Log("Stack: " + e.StackTrace);

                if (l_PreviousState > XMLParserState.Team2Model)
                {
                    recovered = true;
                    l_ReadResult = true;
                }
                else
                {
                    recovered = false;
                }
            }

        }

        // The reader is closed first, then the crypto stream, then the file stream. The two
        // streams each have their own try, so a failure closing the crypto stream does not stop
        // the file stream from closing.
        try
        {
            if (l_XMLReader != null)
            {
                l_XMLReader.Close();
            }

            if (cs != null)
            {
                try
                {
                    cs.Close();
                }
                catch (Exception)
                {
                }
            }

            if (fs != null)
            {
                try
                {
                    fs.Close();
                }
                catch { }
            }
        }
        catch (Exception XExc)
        {
            Console.WriteLine("Error occurred: {0}", XExc.Message);
        }

        // True for a fully read file or a recovered one; false for a missing file, a file that
        // could not be opened, or any failure before the board list.
        return l_ReadResult;
    }

    /// <summary>
    /// Read the xml file header
    /// </summary>
    /// <returns>True if successful, false if not</returns>
    private static bool ReadBoardData(XmlTextReader a_XMLReader)
    {
        bool l_ReadResult = true;
        string l_Value;

        string version = a_XMLReader.GetAttribute("version");

        // The version must equal 1.0p, ignoring case, for goal swapping: 1.0P also sets it, while
        // 1.1p or 1.0 do not.
        if (version != null && version.Equals("1.0p", StringComparison.OrdinalIgnoreCase))
        {
            m_InvertGoalsOnOpen = true;
        }
        else
        {
            m_InvertGoalsOnOpen = false;
        }

        // Only the last character decides the colour order, and it is compared with case: 1.0p
        // gives false, while 1.0P and 1.0 give true. With no version attribute the flag keeps its
        // value from the previous file.
        if (version != null)
        {
            m_ProjectFromWindows = !version.Substring(version.Length - 1).Equals("p");
        }

        // Read sport
        l_Value = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_ATTR_SPORT);
        if (l_Value != null)
        {
            // int.Parse throws on a non-numeric value instead of returning false, so a bad sport
            // id ends the open through the caller's catch.
            m_SportId = int.Parse(l_Value);
        }
        else
        {
            // A header without a sport attribute is invalid; the later reads in this method are
            // skipped.
            l_ReadResult = false;
        }

        // Read name
        if (l_ReadResult)
        {
            a_XMLReader.GetAttribute(FileManagerSettings.BOARD_ATTR_FILENAME);
        }

        // Read last opened board
        if (l_ReadResult)
        {
            string l_LastOpenedBoardType = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_LAST_OPENED_BOARD_TYPE);
            string l_LastOpenedBoardIndex = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_LAST_OPENED_BOARD_INDEX);
            string l_VelroTraBGId = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_TPEDIA_ID);
            string l_VelroTraBundleBGId = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_TPEDIA_BUNDLE);

            // A project id that does not parse becomes -1 through ParseInt's default. The bundle
            // id is stored as read, even when it is null.
            if (l_VelroTraBGId != null)
            {
                ParseInt(l_VelroTraBGId, out BoardManager.m_CurrentProjectTPediaId, -1);
                BoardManager.m_CurrentProjectTPediaBundleId = l_VelroTraBundleBGId;
            }

            // Both attributes are needed. With either one missing, the defaults below are used
            // instead of failing; values that are present but malformed throw.
            if (l_LastOpenedBoardType != null && l_LastOpenedBoardIndex != null)
            {
                BoardManager.m_LastOpenedBoardIsAnimated = bool.Parse(l_LastOpenedBoardType);
                BoardManager.m_LastOpenedBoardIndex = int.Parse(l_LastOpenedBoardIndex);
            }
            else
            {
                // Dont fail because of this
                BoardManager.m_LastOpenedBoardIsAnimated = false;
                BoardManager.m_LastOpenedBoardIndex = 1;
            }
        }

        return l_ReadResult;
    }

    /// <summary>
    /// Read one team model
    /// </summary>
    /// <returns>True if successful, false if not</returns>
    public static bool ReadTeamModelData(XmlTextReader a_XMLReader, out TeamModel a_TeamModel, bool a_FirstTeam, bool convertLogoToTexture, bool fastMode = false)
    {

        // The running result; each read step below overwrites it, and several later steps only run
        // while it is true.
        bool l_ReadResult = true;
        string l_TeamName;
        string l_JerseyStyleValue, l_GKJerseyStyleValue, l_TeamID;
        string l_AppearanceValue;

        // The style and appearance integers start at 0 and stay 0 when their attributes are
        // missing.
        int l_JerseyStyleInt = 0;
        int l_GKJerseyStyleInt = 0;
        int l_AppearanceInt = 0;

        int r = 0, g = 0, b = 0;
        Color[] colorArray = new Color[3];
        Color[] gkColorArray = new Color[3];
        // Set once any goalkeeper colour element is read; only then are the goalkeeper colours
        // copied onto the model.
        bool gkColorsDefined = false;

        string json, teamGK_Json;
        string teamImageUrl;
        //new team model jersery style & appearance
        string team_3dStyle_Text;
        int team_3dStyle_Int = 0;
        string[] team_3dRGB_JArray = new string[] 
        {
            string.Empty,
            string.Empty,
            string.Empty
        };
        string team_use2dcolors;
        string team_3dAnimateGK;
        string team_3dplyaermodel;
        Color[] colorArray3D = new Color[3];
        // The 3D defaults: 2D colours reused in 3D, goalkeeper not animated, player model 0.
        bool useColorsIn3D = true;
        bool teamArmIn3D = false;
        int team_3DPlayerModel = 0;

        l_TeamName = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_ATTR_NAME);
        json = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_GUID);
        teamImageUrl = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_LAST_MODIFIED);
        string teamStoredName = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_ATTR_STORED_NAME);
        l_TeamID = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_ATTR_ID);
        teamGK_Json = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_ATTR_LOGO_PATH);

        //append
        l_JerseyStyleValue = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_ATTR_STRIPED);
        l_GKJerseyStyleValue = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_ATTR_GK_STYLE);
        l_AppearanceValue = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_ATTR_APPEARANCE);

        //30-11-2018, new team model jersery style & appearance
        team_3dStyle_Text = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_3D_STYLE);
        // Each 3D colour attribute holds one colour as r/g/b; the three are kept as strings and
        // split later.
        team_3dRGB_JArray[0] = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_3D_COLOR_1);
        team_3dRGB_JArray[1] = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_3D_COLOR_2);
        team_3dRGB_JArray[2] = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_3D_COLOR_3);
        team_use2dcolors = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_3D_USE_2D_COLORS);
        team_3dAnimateGK = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_3D_ANIMATE_GOALKEEPER);
        team_3dplyaermodel = a_XMLReader.GetAttribute(FileManagerSettings.TEAM_MODEL_PLAYER_3D_MODEL);


        // Read Team attributes
        if (l_TeamName == null || l_TeamID == null || teamGK_Json == null)
        {
            l_ReadResult = false;
        }
        else
        {
            // The id only has to parse as an int.
            l_ReadResult = ParseInt(l_TeamID, out int id_result);
            // Read team player jersey
            if (l_JerseyStyleValue != null)
            {
                // A true or false value is the older form: true maps to STRIPEDHORIZONTAL and
                // false to SOLID, and the appearance attribute is then not read. Any other value
                // is taken as a style number.
                if(!bool.TryParse(l_JerseyStyleValue, out bool l_JerseyStyleBoolean))
                {
                    l_ReadResult = ParseInt(l_JerseyStyleValue, out l_JerseyStyleInt);
                    // Style numbers of 23 or more fall back to 0. PERSONALIZED is stored as style
                    // 0 with the PERSONALIZE appearance. Any other number keeps its value and
                    // takes the appearance attribute if one is present.
                    if (l_JerseyStyleInt >= 23)
                    {
                        l_JerseyStyleInt = 0;
                    }
                    else if (l_JerseyStyleInt == (int)TeamModel.JERSEY_STYLE.PERSONALIZED)
                    {
                        l_JerseyStyleInt = 0;
                        l_AppearanceInt = (int)TeamModel.APPEARANCE.PERSONALIZE;
                    }
                    else if(l_AppearanceValue != null)
                    {
                        l_ReadResult = ParseInt(l_AppearanceValue, out l_AppearanceInt);
                    }
                }
                else
                {
                    l_JerseyStyleInt = l_JerseyStyleBoolean ? (int)TeamModel.JERSEY_STYLE.STRIPEDHORIZONTAL : (int)TeamModel.JERSEY_STYLE.SOLID;
                }
            }

            // Read team gk jersey
            if (l_GKJerseyStyleValue != null)
            {
                // The goalkeeper style falls back to NAVYBLUE when missing, when 23 or more, or
                // when PERSONALIZED.
                l_ReadResult = ParseInt(l_GKJerseyStyleValue, out l_GKJerseyStyleInt);
                
                if (l_GKJerseyStyleInt >= 23)
                {
                    l_GKJerseyStyleInt = (int)TeamModel.JERSEY_STYLE.NAVYBLUE;
                }
                else if (l_GKJerseyStyleInt == (int)TeamModel.JERSEY_STYLE.PERSONALIZED)
                {
                    l_GKJerseyStyleInt = (int)TeamModel.JERSEY_STYLE.NAVYBLUE;
                }
            }
            else
            {
                l_GKJerseyStyleInt = (int)TeamModel.JERSEY_STYLE.NAVYBLUE;
            }

            // Read colors
            for (int colorIndex = 0; colorIndex < 3; colorIndex++)
            {
                if (l_ReadResult)
                {
                    l_ReadResult = ReadNextNode(a_XMLReader);
                    if (l_ReadResult)
                    {
                        if (a_XMLReader.Name == FileManagerSettings.COLOR_TAG)
                        {
                            string rString = a_XMLReader.GetAttribute(FileManagerSettings.COLOR_ATTR_R);
                            string gString = a_XMLReader.GetAttribute(FileManagerSettings.COLOR_ATTR_G);
                            string bString = a_XMLReader.GetAttribute(FileManagerSettings.COLOR_ATTR_B);

                            // All three components must be present; each must parse, and the first
                            // failure skips the rest.
                            if (rString != null && gString != null && bString != null)
                            {
                                l_ReadResult = ParseInt(rString, out r);
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseInt(gString, out g);
                                }
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseInt(bString, out b);
                                }

                                if (l_ReadResult)
                                {
                                    // Previous format is RGB (from .Net collor type). Now it is BGR (from unity)
                                    if (l_JerseyStyleInt == (int)TeamModel.JERSEY_STYLE.FANTASY || m_ProjectFromWindows)
                                    {
                                        // The reversed order writes file colour 0 into slot 2 and
                                        // file colour 2 into slot 0, with colour 1 staying in
                                        // place, through Mathf.Abs(2 - colorIndex). Components are
                                        // 0 to 255 in the file; for example 255, 128, 0 becomes
                                        // (1, 0.502, 0).
                                        colorArray[Mathf.Abs(2 - colorIndex)] = new Color(r / 255.0f, g / 255.0f, b / 255.0f);
                                    }
                                    else
                                    {
                                        colorArray[colorIndex] = new Color(r / 255.0f, g / 255.0f, b / 255.0f);
                                    }
                                }
                            }
                            else
                            {
                                l_ReadResult = false;
                            }
                        }
                        else
                        {
                            l_ReadResult = false;
                        }

                    }

                }
            }

            // Read GK colors
            for (int colorIndex = 0; colorIndex < 3; colorIndex++)
            {
                if (l_ReadResult)
                {
                    l_ReadResult = ReadNextNode(a_XMLReader);
                    if (l_ReadResult)
                    {
                        if (a_XMLReader.Name == FileManagerSettings.GK_COLOR_TAG)
                        {
                            // Marked as defined as soon as one goalkeeper colour element is seen,
                            // so a partial set still overrides; slots not read keep the default
                            // all-zero colour.
                            gkColorsDefined = true;

                            string rString = a_XMLReader.GetAttribute(FileManagerSettings.COLOR_ATTR_R);
                            string gString = a_XMLReader.GetAttribute(FileManagerSettings.COLOR_ATTR_G);
                            string bString = a_XMLReader.GetAttribute(FileManagerSettings.COLOR_ATTR_B);

                            if (rString != null && gString != null && bString != null)
                            {
                                // Difference with above loop: they are stored in RGB
                                l_ReadResult = ParseInt(rString, out r);
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseInt(gString, out g);
                                }
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseInt(bString, out b);
                                }

                                if (l_ReadResult)
                                {
                                    // No reversal here: the goalkeeper colours keep their file
                                    // order whatever the version or jersey style.
                                    gkColorArray[colorIndex] = new Color(r / 255f, g / 255f, b / 255f);
                                }
                            }
                            else
                            {
                                l_ReadResult = false;
                            }
                        }
                        else
                        {
                            // Breaking without stepping is what lets the logo step find the logo
                            // element already under the reader.
                            break;
                        }
                    }
                }
            }
        }

        // 3D jersey settings; fall back to the 2D settings when they are missing
        if (team_3dStyle_Text != null && team_use2dcolors != null)
        {
            // The 3D block is used only when both the 3D style and the use-2D-colours attributes
            // exist. A missing animate-goalkeeper or player model attribute gives false or 0
            // through the helpers, and values that do not parse are not treated as failures.
            ParseInt(team_3dStyle_Text, out team_3dStyle_Int);
            ParseBool(team_use2dcolors, out useColorsIn3D);
            ParseBool(team_3dAnimateGK, out teamArmIn3D);
            ParseInt(team_3dplyaermodel, out team_3DPlayerModel);
            int rgb = 0;

            string[] temTeeNum = new string[3];
            // Each 3D colour is r/g/b in 0 to 255. The Color indexer writes r, g and b for j = 0,
            // 1 and 2, and alpha is set to 1 because the array starts with all-zero colours. For
            // example 0/0/255 gives (0, 0, 1, 1); a component that does not parse becomes 0.
            for (int i = 0; i < 3; i++)
            {
                temTeeNum = team_3dRGB_JArray[i].Split(new char[] { '/' }); // project data separates each RGB component with '/'
                for (int j = 0; j < 3; j++)
                {
                    ParseInt(temTeeNum[j], out rgb);
                    colorArray3D[i][j] = (rgb / 255.0f);
                }
                colorArray3D[i].a = 1f;
            }

        }
        else
        {
            // Without 3D settings the 2D style and colours are reused, with colours shown in 3D,
            // goalkeeper not animated and player model 0.
            team_3dStyle_Int = l_JerseyStyleInt;
            useColorsIn3D = true;
            teamArmIn3D = false;
            colorArray3D = colorArray;
            team_3DPlayerModel = 0;
        }


        // Create class
        if (l_ReadResult)
        {
            // The model is built only when the attributes and colours were read; players are added
            // to it afterwards, so they can refer to it as their parent team.
            a_TeamModel = new TeamModel();
            a_TeamModel.Initialize(a_Name: l_TeamName,
                            a_Color1: colorArray[0],
                            a_Color2: colorArray[1],
                            a_Color3: colorArray[2],
                            a_JerseyStyle: (TeamModel.JERSEY_STYLE)l_JerseyStyleInt,
                            a_Appearance: (TeamModel.APPEARANCE)l_AppearanceInt);

            // The 3D settings are applied after Initialize and come either from the 3D attributes
            // or from the 2D fallback above.
            a_TeamModel.Initialize3dSettings(color1: colorArray3D[0],
                              color2: colorArray3D[1],
                              color3: colorArray3D[2],
                              style: (TeamModel.JERSEY_STYLE)team_3dStyle_Int,
                              use2dColors: useColorsIn3D,
                              animateGoalkeeper: teamArmIn3D,
                              player3dModel: (TeamModel.PLAYER_3D_MODEL)team_3DPlayerModel);

            // The goalkeeper style is set on its own field; there is no goalkeeper style argument
            // in either initialiser.
            a_TeamModel.m_GKJerseyStyle = (TeamModel.JERSEY_STYLE)l_GKJerseyStyleInt;

            // Read GK colors
            if (gkColorsDefined)
            {
                // Goalkeeper colours replace the model's own only when at least one goalkeeper
                // colour element was present, and the overwritten flag records that.
                a_TeamModel.m_GKColor1 = gkColorArray[0];
                a_TeamModel.m_GKColor2 = gkColorArray[1];
                a_TeamModel.m_GKColor3 = gkColorArray[2];
                a_TeamModel.m_GKColorsOverwritten = true;
            }
            // The value read into json is the team GUID. An empty value gets a fresh GUID; a
            // malformed one makes new Guid throw, which OpenBoardFile's catch handles.
            a_TeamModel.m_TeamGuid = string.IsNullOrEmpty(json) ? Guid.NewGuid() :  new Guid(json);

            // The value read into teamImageUrl is the last-modified number. A non-numeric or
            // missing value is replaced by the current epoch time from Main.
            string teamLastModified = teamImageUrl;
            if (!string.IsNullOrEmpty(teamLastModified))
            {
                bool isInt = int.TryParse(teamLastModified, out int teamLastModifiedNumber);
                a_TeamModel.m_LastModified = isInt ? teamLastModifiedNumber : a_TeamModel.m_LastModified = Main.Instance.GetEpochTime();
            }
            else
            {
                a_TeamModel.m_LastModified = Main.Instance.GetEpochTime();
            }

            // 30-11-2018, add stored team name when load 
            if (teamStoredName != null)
            {
                // The stored name is only set when the attribute exists, so the model keeps its
                // default otherwise.
                a_TeamModel.m_TeamStoredName = teamStoredName;
            }

            // The reader may already be on the logo, for example when the goalkeeper colour loop
            // stopped on it, so it steps only when it is not.
            if (a_XMLReader.Name != FileManagerSettings.TEAMLOGO_TAG)
            {
                l_ReadResult = ReadNextNode(a_XMLReader);
            }
            
            if(a_XMLReader.Name == FileManagerSettings.TEAMLOGO_TAG)
            {
                try
                {
                    // The logo is base64 text inside the element. The texture is created at the
                    // default logo size, and LoadImage replaces its size and content with the
                    // decoded image. The sprite covers the whole texture, with a centred pivot and
                    // 128 pixels per unit. Any decode or load error fails the team.
                    byte[] data = Convert.FromBase64String(a_XMLReader.ReadString());
                    MemoryStream ms = new MemoryStream(data, 0, data.Length);
                    ms.Write(data, 0, data.Length);

                    // The raw image bytes are kept on the model alongside the texture and sprite
                    // built from them.
                    a_TeamModel.m_TeamLogoImageBin = data;

                    Texture2D logoTexture = new Texture2D(UIUtils.DEFAULT_LOGO_WIDTH, UIUtils.DEFAULT_LOGO_HEIGHT, TextureFormat.ARGB32, false);
                    logoTexture.LoadImage(data);

                    a_TeamModel.m_TeamLogoSprite = Sprite.Create(logoTexture, new Rect(0.0f, 0.0f, logoTexture.width, logoTexture.height), Vector2.one * 0.5f, 128);
                    a_TeamModel.m_TeamLogoImage = logoTexture;
                    ms.Dispose();


                }
                catch
                {
                    l_ReadResult = false;
                }
                if (l_ReadResult)
                {
                    // Steps past the logo so the players container check sees the next node.
                    l_ReadResult = ReadNextNode(a_XMLReader);
                }
            }

            // Read players
            bool l_StarterLineup = false;
            int l_lineup_number = 0;
            int a_Position = -1;
            int playerTone_number = 0;
            Color bibColor = Color.white;

            Guid playerId;
            Guid internalplayerId;
            // The players container must come next; without it the team fails and the loop below
            // does not run.
            if (a_XMLReader.Name != FileManagerSettings.PLAYERS_TAG)
            {
                l_ReadResult = false;
            }
            else
            {
                l_ReadResult = ReadNextNode(a_XMLReader);
            }
            // Each pass handles one player element. The loop ends at the first node that is not a
            // player element, normally the end of the players container.
            while (l_ReadResult && a_XMLReader.Name == FileManagerSettings.PLAYER_MODEL_TAG)
            {
                // Ok, read all the player information
                string id = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_ID);
                string playerIdStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_UNIQUE_ID);
                string internalPlayerIdStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_INTERNAL_ID);
                string name = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_NAME);
                string number = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_NUMBER);
                string starterLineup_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_STLINEUP);
                string lineup_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_LINEUP);
                string playerposition_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_POSITION);

                string playerage_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_AGE);
                string playerTone_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_SKINTONE);
                string playerweight_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_WEIGHT);
                string playerheight_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_HEIGHT);
                string playernotes_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_NOTES);

                string playerbib_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_BIB);

                string playerCatchphraseFC1 = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_FC1);
                string playerCatchphraseFC2 = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_FC2);
                string playerCatchphraseFC3 = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_FC3);
                string playerFieldCatchphraseFC4 = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_FC4);

                // A missing or malformed unique id is replaced by a new GUID, and the internal id
                // falls back to the unique id, so both ids are always set.
                if (playerIdStr != null)
                {
                    try
                    {
                        playerId = new Guid(playerIdStr);
                    }
                    catch (Exception)
                    {
                        playerId = Guid.NewGuid();
                    }
                }
                else
                {
                    playerId = Guid.NewGuid();
                }

                if (internalPlayerIdStr != null)
                {
                    try
                    {
                        internalplayerId = new Guid(internalPlayerIdStr);
                    }
                    catch (Exception)
                    {
                        internalplayerId = playerId;
                    }
                }
                else
                {
                    internalplayerId = playerId;
                }

                // Id, name and number are required and the id must parse; the number is kept as a
                // string.
                if (id != null && name != null && number != null)
                {
                    l_ReadResult = ParseInt(id, out int id_number);
                }
                else
                {
                    l_ReadResult = false;
                }

                // Skin tone must be below 2. A value of 2 or more, or one that does not parse,
                // becomes 0 and never fails the player.
                if (playerTone_str != null)
                {
                    l_ReadResult = ParseInt(playerTone_str, out playerTone_number);
                    if (!l_ReadResult || playerTone_number >= 2)
                    {
                        l_ReadResult = true;
                        playerTone_number = 0;
                    }
                }

                // The numeric lineup wins. Only when it does not parse is the starter flag used,
                // with true giving 0 and false giving 2. If the number fails and there is no
                // starter flag, the player fails.
                if (lineup_str != null)
                {
                    l_ReadResult = ParseInt(lineup_str, out l_lineup_number);
                    if (!l_ReadResult && starterLineup_str != null)
                    {
                        l_ReadResult = ParseBool(starterLineup_str, out l_StarterLineup);
                        if (l_ReadResult)
                        {
                            l_lineup_number = l_StarterLineup ? 0 : 2;
                        }
                    }
                }
                else if (starterLineup_str != null)
                {
                    l_ReadResult = ParseBool(starterLineup_str, out l_StarterLineup);
                    if (l_ReadResult)
                    {
                        l_lineup_number = l_StarterLineup ? 0 : 2;
                    }
                }

                // A position that does not parse, or that lies outside the sport's position list,
                // becomes -1; for example with 11 positions, 11 becomes -1. The position never
                // fails the player, since the result is reset to true.
                if (playerposition_str != null)
                {
                    // Read Player Position
                    l_ReadResult = ParseInt(playerposition_str, out a_Position);
                    if (!l_ReadResult)
                    {
                        a_Position = -1;
                    }
                    else if (a_Position < 0 || a_Position >= SportsPositions.SPORTS_POSITIONS[m_SportId].Length)
                    {
                        a_Position = -1;
                    }
                    l_ReadResult = true;
                }

                // The bib colour is r/g/b in 0 to 255, with a component that does not parse
                // becoming 0; it is only applied to the player when the attribute exists.
                if (playerbib_str != null)
                {
                    string[] l_RGB = playerbib_str.Split(new char[] { '/' });
                    float r1, g1, b1;
                    ParseInt(l_RGB[0], out int value);
                    r1 = value / 255f;
                    ParseInt(l_RGB[1], out value);
                    g1 = value / 255f;
                    ParseInt(l_RGB[2], out value);
                    b1 = value / 255f;
                    bibColor = new Color(r1, g1, b1, 1.0f);
                }

                // Only a player whose required attributes passed is created; a failing one leaves
                // the result false and ends the loop.
                if (l_ReadResult)
                {
                    // Read player
                    PlayerModel a_playerModel = new PlayerModel();
                    a_playerModel.Initialize(a_strNumber: number,
                                               a_strName: name,
                                               a_parentTeam: a_TeamModel);

                    a_playerModel.m_UniqueId = playerId;
                    a_playerModel.m_InternalPlayerId = internalplayerId;

                    // Lineup values of 3 or more fall back to 0 before the cast to LineupEnum.
                    if (l_lineup_number >= 3)
                    {
                        l_lineup_number = 0;
                    }

                    a_playerModel.m_Lineup = (PlayerModel.LineupEnum)l_lineup_number;
                    if (playerposition_str != null)
                    {
                        // The position is written only when the attribute existed, so the player
                        // keeps its default otherwise.
                        a_playerModel.m_Position = a_Position;
                    }

                    if(playerCatchphraseFC1 != null)
                    {
                        a_playerModel.m_FC1 = playerCatchphraseFC1;
                    }

                    if (playerCatchphraseFC2 != null)
                    {
                        a_playerModel.m_FC2 = playerCatchphraseFC2;
                    }

                    if (playerCatchphraseFC3 != null)
                    {
                        a_playerModel.m_FC3 = playerCatchphraseFC3;
                    }

                    if (playerFieldCatchphraseFC4 != null)
                    {
                        a_playerModel.m_FC4 = playerFieldCatchphraseFC4;
                    }

                    if (playerage_str != null)
                    {
                        a_playerModel.m_Age = playerage_str;
                    }

                    a_playerModel.m_SkinTone = playerTone_number;

                    if (playerweight_str != null)
                    {
                        a_playerModel.m_Weight = playerweight_str;
                    }
                    if (playerheight_str != null)
                    {
                        a_playerModel.m_Height = playerheight_str;
                    }

                    if (playernotes_str != null)
                    {
                        a_playerModel.m_Notes = playernotes_str;
                    }

                    if (playerbib_str != null)
                    {
                        a_playerModel.bib = bibColor;
                    }

                    // The player is added to the team before its photo is read, so a photo failure
                    // still leaves it in the team.
                    a_TeamModel.AddPlayerModel(a_playerModel);

                    // Move to photo tag
                    l_ReadResult = ReadNextNode(a_XMLReader);
                    a_playerModel.m_Photo = null;

                    //Read player picture
                    if (a_XMLReader.Name == FileManagerSettings.PLAYERS_PIC_TAG)
                    {
                        // In fast mode the picture is kept encoded and only decoded when needed
                        try
                        {
                            // After this step exactly one of the two fields holds the picture, the
                            // base64 string in fastMode or the decoded bytes otherwise. A decode
                            // failure fails the player list.
                            string value = a_XMLReader.ReadString();
                            if(fastMode)
                            {
                                a_playerModel.m_PlayerImageBin64 = value;
                                a_playerModel.m_PlayerImageBin = null;
                            }
                            else
                            {
                                byte[] data = Convert.FromBase64String(value);

                                a_playerModel.m_PlayerImageBin = data;
                                a_playerModel.m_PlayerImageBin64 = null;
                            }



                        }
                        catch (Exception)
                        {
                            l_ReadResult = false;
                        }

                        // Steps past the photo so the loop check sees the next player or the end
                        // of the list.
                        if (l_ReadResult)
                        {l_ReadResult = ReadNextNode(a_XMLReader);}

                    }
                    else
                    {
                        // Without a photo element the reader is already on the next node, so no
                        // step is taken.
                        a_playerModel.m_PlayerImageBin = null;
                    }


                }
            }

            // Check for a valid players list end
            bool addDummyTeam = false;
            // After the loop the reader must be on the players container end tag. Any other node
            // means the list was cut short, and a dummy team for the first or second side replaces
            // the model read so far while reading continues.
            if (l_ReadResult)
            {
                if (a_XMLReader.Name != FileManagerSettings.PLAYERS_TAG)
                {
                    a_TeamModel = TeamModel.GenerateDummyTeam(a_FirstTeam);
                    addDummyTeam = true;
                }
            }

            // Check for the teamOrder tag
            if (l_ReadResult)
            {
                // Steps past the players end. The order and sorting elements are optional; with a
                // dummy team their values are ignored, but the reader still consumes them.
                l_ReadResult = ReadNextNode(a_XMLReader);
                bool teamOrdered = false;
                if (a_XMLReader.Name == FileManagerSettings.TEAM_MODEL_ORDER_TAG)
                {
                    string l_TeamOrderTag = a_XMLReader.ReadString();
                    if (!addDummyTeam)
                    {
                        // The order text is applied to the model, and teamOrdered stops the reset
                        // below.
                        TeamModelSort.SetOrder(a_TeamModel, l_TeamOrderTag);
                        teamOrdered = true;
                    }

                    if(l_ReadResult)
                    { l_ReadResult = ReadNextNode(a_XMLReader); }
                }
				
				if (a_XMLReader.Name == FileManagerSettings.TEAM_MODEL_SORTING)
                {
                    string sorting_value = a_XMLReader.ReadString();
                    
                    if (!addDummyTeam)
                    {
						// Int32.Parse throws on a non-numeric sorting value; OpenBoardFile's catch
						// then fails the open, since the state is still at a team model.
						a_TeamModel.m_TeamSorting = (TeamModel.SORTING) Int32.Parse(sorting_value);
					}
                    
                    if (l_ReadResult)
                    {
                        l_ReadResult = ReadNextNode(a_XMLReader);
                    }
                }
				
                // Without an applied order the default order is restored; this includes every
                // dummy team.
                if (!teamOrdered)
                {
                    TeamModelSort.ResetOrder(a_TeamModel);
                }
            }
        }
        else
        {
            // On failure the out value is null and nothing is added to BoardManager.
            a_TeamModel = null;
        }


        // The reader is left on the node after the last element handled here, which the caller's
        // loop steps past.
        return l_ReadResult;
    }

    /// <summary>
    /// Read BoardList
    /// </summary>
    /// <returns></returns>
    private static bool ReadBoardListData(XmlTextReader a_XMLReader, ArrayList a_BoardList, bool toList)
    {
        bool l_ReadResult = true;

        BoardView l_CurrentBoardView;

        string l_BoardNameStr;
        string l_IndexStr;
        int l_IndexValue = 0;
        int l_TypeInt = 0;
        float l_CameraX = 0f;
        float l_CameraY = 0f;
        int l_CameraStateValue = 0;
        float l_PlayerXValue = 0;
        float l_PlayerYValue = 0;
        string l_TextHeight;
        float l_TextHeightValue = 0;
        string l_PlayerAngleStr;
        float l_PlayerAngleValue = 0;
        string l_ObjectPoseStr;
        int l_ObjectPoseValue = 0;
        string l_isMirroredStr;
        bool l_isMirroredValue = false;
        bool l_showBodyOrien2D = false;
        Color bibColor = Color.white;

        string l_XStr;
        string l_YStr;
        float l_CameraFov = 60;

        int l_TeamIndex = 0;
        float fromBoardView_distance_val = 0.0f, fromBoardView_pitch_val = 0.0f, fromBoardView_yaw_val = 0.0f;

        // Move from BoardList tag
        l_ReadResult = ReadNextNode(a_XMLReader);

        // Loading into the board adds one empty RegularBoardView, built from BoardManager's
        // current team models, before any board from the file.
        if (!toList)
        {
            l_CurrentBoardView = new RegularBoardView(BoardManager.m_CurrentTeam1Model, BoardManager.m_CurrentTeam2Model);
            BoardManager.AddBoardView(l_CurrentBoardView);
        }

        while (l_ReadResult)
        {
            // A start tag begins a board; an end tag with the same name is only stepped over
            // further down.
            if (a_XMLReader.Name == FileManagerSettings.BOARD_VIEW_TAG && a_XMLReader.NodeType == XmlNodeType.Element)
            {
                // Each board is built from the static team models of the file; its team views hold
                // the player views that the position elements below update by index.
                l_CurrentBoardView = new RegularBoardView(m_TeamModel1, m_TeamModel2);

                // Start reading actions
                l_BoardNameStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NAME_TAG);
                string l_FieldTextuteStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_TEXTURE);
                string l_FieldPhotoTextuteStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE);
                string l_PhotoBGBlackStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE_BLACK_BG); 
                string l_PhotoBGColorStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE_BG_COLOR);
                string l_BlackWhite = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE);
                string l_BlackWhiteBack = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_BACK);
                string l_BlackWhiteFore = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_FORE);
                string l_isNewField = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NEWFIELD);
                string l_CameraStateStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERA_TAG);
                string l_CameraXStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERAX_TAG);
                string l_CameraYStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERAY_TAG);
                string l_CameraFovStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERAFOV_TAG);
                string l_CameraPerspectiveStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERA_PERSPECTIVE_TAG);
                string l_CameraReverseStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERA_REVERSE_TAG);
                string l_ConnectorsStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS);
                string l_ConnectorsColorsStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_COLORS);
                string l_ConnectorsVisibilityStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_VISIBILITY);
                string l_ConnectorsStartEndFramesStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_START_END_FRAMES);
                string l_TrailsStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_TRAILS);
                string l_GodfingerStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_GODFINGER);
                string l_VideoListStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_VIDEOS);
                string l_taxonomyString = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_TAXONOMIES);
                string l_3DDistStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_3DDIST);
                string l_3DPanStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_3DPAN);
                string l_3DPitchStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_3DPITCH);
                string l_3DYawStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_3DYAW);

                // The name is set even when the attribute is missing, which leaves it null.
                l_CurrentBoardView.m_BoardName = l_BoardNameStr;

                // A numeric texture other than PHOTO is applied directly. PHOTO uses the base64
                // photo attribute, or falls back to FULL_PITCH when it is absent. A non-numeric
                // texture leaves the field as it is, and malformed base64 throws to
                // OpenBoardFile's catch.
                if (l_FieldTextuteStr != null)
                {
                    if (ParseInt(l_FieldTextuteStr, out int l_FtextureInt))
                    {
                        if (l_FtextureInt != (int)FieldModel.FieldTexture.PHOTO)
                        {
                            l_CurrentBoardView.m_FieldModel.ChangeFieldTexture((FieldModel.FieldTexture)l_FtextureInt);
                        }
                        else
                        {
                            if (l_FieldPhotoTextuteStr != null)
                            {
                                byte[] data = Convert.FromBase64String(l_FieldPhotoTextuteStr);

                                l_CurrentBoardView.m_FieldModel.fieldPhotoTextureBytes = data;
                                l_CurrentBoardView.m_FieldModel.ChangeFieldTexture(FieldModel.FieldTexture.PHOTO);
                            }
                            else
                            {
                                l_CurrentBoardView.m_FieldModel.ChangeFieldTexture(FieldModel.FieldTexture.FULL_PITCH);
                            }
                        }
                    }
                }
                else
                {
                    // Without a texture attribute, photo data alone selects PHOTO.
                    if (l_FieldPhotoTextuteStr != null)
                    {
                        byte[] data = Convert.FromBase64String(l_FieldPhotoTextuteStr);

                        l_CurrentBoardView.m_FieldModel.fieldPhotoTextureBytes = data;
                        l_CurrentBoardView.m_FieldModel.ChangeFieldTexture(FieldModel.FieldTexture.PHOTO);
                    }
                }

                // The photo background colour is applied only when the black-background flag is
                // true. A flag that does not parse leaves fieldPhotoBGIsBlack unchanged but sets
                // isBlackBg to false through ParseBool, so no colour is set.
                if (l_PhotoBGBlackStr != null)
                {
                    bool isBlackBg = true;
                    if (ParseBool(l_PhotoBGBlackStr, out isBlackBg))
                    { l_CurrentBoardView.m_FieldModel.fieldPhotoBGIsBlack = isBlackBg; }

                    if (isBlackBg)
                    {
                        // Black is the default; an r/g/b attribute in 0 to 255 replaces it, for
                        // example 0/0/128 gives a dark blue.
                        Color colorBg = Color.black;
                        if (l_PhotoBGColorStr != null)
                        {
                            string[] l_RGB = l_PhotoBGColorStr.Split(new char[] { '/' });
                            float r, g, b;
                            ParseInt(l_RGB[0], out int value);
                            r = value / 255f;
                            ParseInt(l_RGB[1], out value);
                            g = value / 255f;
                            ParseInt(l_RGB[2], out value);
                            b = value / 255f;
                            colorBg = new Color(r, g, b, 1.0f);
                        }
                        l_CurrentBoardView.m_FieldModel.photoBGColor = colorBg;
                    }
                }

                // Any value of the new-field attribute, even false, counts as set; only its
                // presence matters.
                bool isNewField = l_isNewField != null ? true : false;
                l_CurrentBoardView.m_FieldModel.isNewPhotoColider = isNewField;
                // The collider of the GameObject named Campo is resized for each board as it is
                // read, with photo or regular field bounds, so the last board read decides the
                // final bounds.
                if (l_CurrentBoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO)
                {
                    SportsPositions.SetPhotoFieldColliderBounds(GameObject.Find("Campo").GetComponent<BoxCollider>(), isNewField);
                }
                else
                {
                    SportsPositions.SetFieldColliderBounds(GameObject.Find("Campo").GetComponent<BoxCollider>());
                }


                if (l_BlackWhite != null)
                {
                    // The flag is applied only when it parses; otherwise the field keeps its
                    // colour mode.
                    if (ParseBool(l_BlackWhite, out bool blackandwhite))
                    { l_CurrentBoardView.m_FieldModel.SetBlackAndWhite(blackandwhite); }
                }

                if (l_BlackWhiteBack != null)
                {
                    // ReadColorAttribute reads the attribute again and returns null when it is
                    // malformed, so a bad colour leaves the field's default.
                    Color? back = ReadColorAttribute(a_XMLReader, FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_BACK);
                    if (back != null)
                    { l_CurrentBoardView.m_FieldModel.backgroundColor = back.Value; }
                }

                if(l_BlackWhiteFore != null)
                {
                    Color? fore = ReadColorAttribute(a_XMLReader, FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_FORE);
                    if (fore != null)
                    { l_CurrentBoardView.m_FieldModel.foregroundColor = fore.Value; }
                }

                // A camera index at or beyond the number of camera thumbnails is replaced by the
                // first entry of CameraIndexes. Perspective and reverse stay false unless their
                // attributes parse as true. A non-numeric index leaves the camera unchanged.
                if (l_CameraStateStr != null)
                {
                    bool p_Result = ParseInt(l_CameraStateStr, out l_CameraStateValue);                      
                    bool p_Perspective = false, p_Reverse = false;

                    if (p_Result)
                    {
                        if (l_CameraStateValue >= SportsPositions.CameraThumbs.Length)
                        {
                            l_CameraStateValue = SportsPositions.CameraIndexes[0];
                        }

                        if (l_CameraPerspectiveStr != null)
                        { ParseBool(l_CameraPerspectiveStr, out p_Perspective); }
                        if (l_CameraReverseStr != null)
                        { ParseBool(l_CameraReverseStr, out p_Reverse); }
                        l_CurrentBoardView.m_Camera.cameraIndex = l_CameraStateValue;
                        l_CurrentBoardView.m_Camera.perspective = p_Perspective;
                        l_CurrentBoardView.m_Camera.reverse = p_Reverse;
                    }
                }

                bool result;
                if ((l_CameraXStr != null) && (l_CameraYStr != null) && (l_CameraFovStr != null))
                {
                    result = ParseFloat(l_CameraXStr, out l_CameraX);
                    if (result) { result = ParseFloat(l_CameraYStr, out l_CameraY); }
                    if (result) { result = ParseFloat(l_CameraFovStr, out l_CameraFov); }
                }
                // Connectors are colon-separated groups of semicolon-separated player GUIDs, and
                // each non-empty group adds one connector. For example a;b:c gives two connectors,
                // the first linking players a and b. A malformed GUID sets the result to false,
                // but the remaining ids are still added.
                if (!string.IsNullOrEmpty(l_ConnectorsStr))
                {
                    string[] connectors = l_ConnectorsStr.Split(':');
                    foreach (var item in connectors)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            string[] ids = item.Split(';');
                            ConnectorView cv = l_CurrentBoardView.m_Connectors.AddNewConnector();
                            foreach (var guid in ids)
                            {
                                if (!string.IsNullOrEmpty(guid))
                                {
                                    try
                                    {
                                        Guid playerId = new Guid(guid);
                                        l_CurrentBoardView.m_Connectors.AddPlayerToConnector(cv, playerId);
                                    }
                                    catch (Exception)
                                    {
                                        l_ReadResult = false;
                                    }
                                }
                            }
                        }
                    }
                }
                // Colours are matched to connectors by position, as r,g,b,a floats in the
                // invariant culture, for example 1,0,0,1 for opaque red. A bad entry, or one
                // beyond the number of connectors, is skipped without failing.
                if (!string.IsNullOrEmpty(l_ConnectorsColorsStr))
                {
                    string[] connectorsHex = l_ConnectorsColorsStr.Split(':');
                    for (int i = 0; i < connectorsHex.Length; i++)
                    {
                        string[] rgba = connectorsHex[i].Split(',');
                        try
                        {
                            float r = float.Parse(rgba[0], CultureInfo.InvariantCulture);
                            float g = float.Parse(rgba[1], CultureInfo.InvariantCulture);
                            float b = float.Parse(rgba[2], CultureInfo.InvariantCulture);
                            float a = float.Parse(rgba[3], CultureInfo.InvariantCulture);
                            l_CurrentBoardView.m_Connectors.connectors[i].color = new Color(r, g, b, a);
                        }
                        catch (Exception) { }

                    }
                }
                // Visibility values are matched by position in the same way, each being True or
                // False; bad entries are skipped.
                if (!string.IsNullOrEmpty(l_ConnectorsVisibilityStr))
                {
                    string[] connections = l_ConnectorsVisibilityStr.Split(':');
                    for (int i = 0; i < connections.Length; i++)
                    {
                        try
                        {
                            l_CurrentBoardView.m_Connectors.connectors[i].isVisible = bool.Parse(connections[i]);
                        }
                        catch (Exception) { }

                    }
                }

                // Start and end frames come as start/end pairs per connector, for example 0/3:2/5;
                // a bad pair is skipped, and a start already set before the end fails stays set.
                if (!string.IsNullOrEmpty(l_ConnectorsStartEndFramesStr))
                {
                    string[] startEndFrames = l_ConnectorsStartEndFramesStr.Split(':');
                    for (int i = 0; i < startEndFrames.Length; i++)
                    {
                        string[] indexes = startEndFrames[i].Split('/');
                        try
                        {
                            l_CurrentBoardView.m_Connectors.connectors[i].startIndex = int.Parse(indexes[0]);
                            l_CurrentBoardView.m_Connectors.connectors[i].endIndex = int.Parse(indexes[1]);
                        }
                        catch { }
                    }
                }

                // Trails are semicolon-separated. The first one ParseTrail rejects stops the loop
                // and leaves the board without any trails.
                if (!string.IsNullOrEmpty(l_TrailsStr))
                {
                    string[] trails = l_TrailsStr.Split(';');
                    Trails trailsModel = new Trails();
                    foreach (var item in trails)
                    {
                        TrailView tv;
                        l_ReadResult = ParseTrail(item, out tv);
                        if (!l_ReadResult) { break; }
                        trailsModel.trailList.Add(tv);
                    }
                    if (l_ReadResult)
                    {
                        l_CurrentBoardView.m_Trails = trailsModel;
                    }
                }

                // Godfingers are semicolon-separated in the same way; one rejected entry leaves
                // the board without godfingers.
                if (!string.IsNullOrEmpty(l_GodfingerStr))
                {
                    string[] godfingers = l_GodfingerStr.Split(';');
                    Godfingers godfingerModel = new Godfingers();
                    foreach (var item in godfingers)
                    {
                        GodfingerView gv;
                        l_ReadResult = ParseGodfinger(item, out gv);
                        if (!l_ReadResult) { break; }
                        godfingerModel.godfingerList.Add(gv);
                    }
                    if (l_ReadResult)
                    {
                        l_CurrentBoardView.m_Godfingers = godfingerModel;
                    }
                }


                if (!string.IsNullOrEmpty(l_VideoListStr))
                {
                    // The video list attribute is handed to YoutubeVideoList.Deserialize as a
                    // whole.
                    l_CurrentBoardView.m_VideoList = YoutubeVideoList.Deserialize(l_VideoListStr);
                }

                if (!string.IsNullOrEmpty(l_taxonomyString))
                {
                    // The taxonomy string is turned into active indexes by the shared taxonomy
                    // manager on BoardManager.
                    l_CurrentBoardView.m_ActiveTaxonomyIndexes = BoardManager.m_TaxonomyManager.ParseTaxonomyIndexesString(l_taxonomyString);
                }

                //Load Board 3D camera data (optional)
                if (!string.IsNullOrEmpty(l_3DDistStr) && !string.IsNullOrEmpty(l_3DPanStr) && !string.IsNullOrEmpty(l_3DPitchStr) && !string.IsNullOrEmpty(l_3DYawStr))
                {
                    // The 3D camera info is created only when all four attributes are present and
                    // non-empty. A pan that ReadVector3 rejects leaves the default offset, and
                    // distance, pitch or yaw values that do not parse become 0.
                    l_CurrentBoardView.m_Board3DCameraInfo = new BoardView3DCameraInfo();
                    var x = ReadVector3(l_3DPanStr);
                    if (x != null)
                    {
                        l_CurrentBoardView.m_Board3DCameraInfo.panOffset = x.Value;
                    }

                    ParseFloat(l_3DDistStr, out fromBoardView_distance_val);
                    ParseFloat(l_3DPitchStr, out fromBoardView_pitch_val);
                    ParseFloat(l_3DYawStr, out fromBoardView_yaw_val);

                    l_CurrentBoardView.m_Board3DCameraInfo.distance = fromBoardView_distance_val;
                    l_CurrentBoardView.m_Board3DCameraInfo.pitch = fromBoardView_pitch_val;
                    l_CurrentBoardView.m_Board3DCameraInfo.yaw = fromBoardView_yaw_val;
                }
                //Load board comments, if any.
                l_TeamIndex = 0;
                // Steps into the board's children; notes elements, if any, come first.
                l_ReadResult = ReadNextNode(a_XMLReader);
                //Board notes tag may be written before items:
                while (a_XMLReader.Name == FileManagerSettings.BOARD_NOTES_TAG)
                {
                    // Each notes element is read where the reader stands, and its result is not
                    // checked here.
                    ReadNotesCommentsAndInk(a_XMLReader, l_CurrentBoardView);
                    if (l_ReadResult)
                    {
                        l_ReadResult = ReadNextNode(a_XMLReader);
                    }
                }

                // Read team players
                for (int teamsIndex = 0; teamsIndex < 2; teamsIndex++)
                {
                    // Up to two team views follow. The loop stops at the first node that is not a
                    // team view, so a board may have none, one or two. The first view found fills
                    // m_TeamView1 and the second m_TeamView2.
                    int playerviewCount = 0;
                    if (a_XMLReader.Name != FileManagerSettings.TEAM_VIEW_TAG)
                    {
                        break;
                    }

                    // l_TeamIndex becomes 1 for the first team view and 2 for the second.
                    l_TeamIndex++;

                    // Go to PlayerView tag
                    l_ReadResult = ReadNextNode(a_XMLReader);

                    // Walks the player view elements of one team view. Each one updates an
                    // existing player view by index rather than creating one.
                    while (l_ReadResult)
                    {
                        if (a_XMLReader.Name == FileManagerSettings.PLAYER_VIEW_TAG)
                        {
                            playerviewCount++;
                            l_IndexStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_INDEX);
                            l_XStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_X);
                            l_YStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_Y);
                            l_PlayerAngleStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_A);
                            l_ObjectPoseStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_POSE);
                            string inField = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_IN_FIELD);
                            string playerBadgesStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_BADGES);
                            l_isMirroredStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_IS_MIRRORED);
                            string l_possessedBallStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_POSSESSED_BALL);
                            string bib_str = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_BIB);
                            string l_showBodyOrientation2D = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_SHOW_BODY_ORIENTATION_2D);

                            // Index, X and Y are required. The angle is required too, since
                            // ParseFloat fails on a missing attribute; pose and mirror are
                            // optional. File coordinates are divided by the multipliers in
                            // FileManagerSettings to give fractions of the collider.
                            if ((l_IndexStr != null) && (l_XStr != null) && (l_YStr != null))
                            {
                                // Read Player index, X, Y
                                l_ReadResult = ParseInt(l_IndexStr, out l_IndexValue);
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseFloat(l_XStr, out l_PlayerXValue);
                                }
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseFloat(l_YStr, out l_PlayerYValue);
                                }
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseFloat(l_PlayerAngleStr, out l_PlayerAngleValue);
                                }
                                if (l_ReadResult && !string.IsNullOrEmpty(l_ObjectPoseStr))
                                {
                                    l_ReadResult = ParseInt(l_ObjectPoseStr, out l_ObjectPoseValue);
                                }

                                if (l_ReadResult && !string.IsNullOrEmpty(l_isMirroredStr))
                                {
                                    l_ReadResult = ParseBool(l_isMirroredStr, out l_isMirroredValue);
                                }

                                // Division by the multipliers turns stored integers into
                                // fractions; for example X 500 with a multiplier of 1000 gives
                                // 0.5.
                                l_PlayerXValue /= FileManagerSettings.a_MultiplierX;
                                l_PlayerYValue /= FileManagerSettings.a_MultiplierY;
                            }
                            else
                            {
                                l_ReadResult = false;
                            }

                            // Players are in the field unless the flag parses as false; a flag
                            // that does not parse keeps them in the field.
                            bool l_inField = true;

                            if (inField != null)
                            {
                                l_inField = ParseBool(inField, out l_inField) ? l_inField : true;
                            }

                            if (bib_str != null)
                            {
                                string[] l_RGB = bib_str.Split(new char[] { '/' });
                                float r, g, b;
                                ParseInt(l_RGB[0], out int value);
                                r = value / 255f;
                                ParseInt(l_RGB[1], out value);
                                g = value / 255f;
                                ParseInt(l_RGB[2], out value);
                                b = value / 255f;
                                bibColor = new Color(r, g, b, 1.0f);
                            }

                            if(l_showBodyOrientation2D != null)
                            { ParseBool(l_showBodyOrientation2D, out l_showBodyOrien2D); }

                            // A malformed possessed-ball GUID throws from new Guid to
                            // OpenBoardFile's catch; an empty one means no ball.
                            Guid l_possessedBallId = string.IsNullOrEmpty(l_possessedBallStr) ? Guid.Empty : new Guid(l_possessedBallStr);

                            // Any team index other than 1 selects the second team view.
                            TeamView tempTeamView = l_TeamIndex == 1 ? l_CurrentBoardView.m_TeamView1 : l_CurrentBoardView.m_TeamView2;

                            // Indices beyond the team's player views are ignored without failing.
                            // Positions map the fractions onto the collider, X added from its left
                            // edge and Y subtracted from its top; for example with ColliderX -10,
                            // width 20 and fraction 0.25, X becomes -5.
                            if (l_ReadResult && (l_IndexValue < tempTeamView.m_PlayerViewList.Count))
                            {
                                tempTeamView.m_PlayerViewList[l_IndexValue].m_PositionX = BoardManager.m_ColliderX + (l_PlayerXValue * BoardManager.m_ColliderWidth);
                                tempTeamView.m_PlayerViewList[l_IndexValue].m_PositionY = BoardManager.m_ColliderY - (l_PlayerYValue * BoardManager.m_ColliderHeight);
                                // Z is not stored in the file; every player takes the default Z
                                // for players.
                                tempTeamView.m_PlayerViewList[l_IndexValue].m_PositionZ = ObjectModel.DefaultZForType(OBJECT_TYPE.PLAYER);
                                tempTeamView.m_PlayerViewList[l_IndexValue].poseIndex = l_ObjectPoseValue;
                                tempTeamView.m_PlayerViewList[l_IndexValue].isPoseMirrored = l_isMirroredValue;
                                // An angle of exactly 0 with body orientation hidden is replaced
                                // by the default angle of the player's side, chosen by whether
                                // this is the first team view.
                                if (!l_showBodyOrien2D && l_PlayerAngleValue == 0f)
                                {
                                    l_PlayerAngleValue = AnimatedObjectView.GetDefaultPlayerAngle(l_TeamIndex == 1, false); //Fix old projects.
                                }
                                tempTeamView.m_PlayerViewList[l_IndexValue].m_Angle = l_PlayerAngleValue;
                                tempTeamView.m_PlayerViewList[l_IndexValue].m_ShowPlayerBodyOrientation = l_showBodyOrien2D;
                                tempTeamView.m_PlayerViewList[l_IndexValue].m_InField = l_inField;
                                tempTeamView.m_PlayerViewList[l_IndexValue].possessedBallId = l_possessedBallId;

                                if (playerBadgesStr != null)
                                {
                                    // A badge string that ParseBadges rejects sets the result to
                                    // false, which ends this team view's walk.
                                    l_ReadResult = tempTeamView.m_PlayerViewList[l_IndexValue].badges.ParseBadges(playerBadgesStr);
                                }

                                if (bib_str != null)
                                {
                                    // A bib colour in the file overrides the team's colour for
                                    // this player view only.
                                    tempTeamView.m_PlayerViewList[l_IndexValue].bib = bibColor;
                                    tempTeamView.m_PlayerViewList[l_IndexValue].overrideBibColor = true;

                                }
                            }

                            if (l_ReadResult)
                            {
                                l_ReadResult = ReadNextNode(a_XMLReader);
                            }
                        }
                        else
                        {
                            // Check next TeamView node
                            if (a_XMLReader.Name != FileManagerSettings.TEAM_VIEW_TAG)
                            {
                                // A node other than a team view after some player views fails the
                                // board. With no player views, as for an empty team view, the node
                                // is left for the items step.
                                if (playerviewCount > 0)
                                {
                                    l_ReadResult = false;
                                }
                                break;
                            }

                            // The team view's end tag is stepped over. A following team view start
                            // tag is left as it is for the next pass of the for loop.
                            if (a_XMLReader.NodeType == XmlNodeType.EndElement)
                            {
                                l_ReadResult = ReadNextNode(a_XMLReader);
                            }
                            break;
                        }

                    } // while(l_ReadResult)
                }

                // Check items list
                if (a_XMLReader.Name == FileManagerSettings.ITEMS_VIEW_TAG)
                {
                    // Items are optional. Each object view element creates a new text object or
                    // training item on this board.
                    int objectviewCount = 0;
                    // Go to objectView tag
                    l_ReadResult = ReadNextNode(a_XMLReader);

                    while (l_ReadResult)
                    {
                        if (a_XMLReader.Name == FileManagerSettings.OBJECT_VIEW_TAG)
                        {
                            objectviewCount++;
                            string l_TypeStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_TYPE_TAG);
                            l_XStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_X);
                            l_YStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_Y);
                            l_PlayerAngleStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_A);
                            l_TextHeight = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_HEIGHT);
                            string l_SizeStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_SIZE);
                            string l_RotationStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_ROTATION);
                            string l_ItemCustomColorStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_COLOR);                                
                            string l_CustomImgStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE);
                            string l_customNameStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_NAME);
                            string l_customImageWidthStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE_WIDTH);
                            string l_customImageHeightStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE_HEIGHT);
                            string l_custom3DShowingStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_SHOW_3D);
                            string l_customIsBillboardStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IS_BILLBOARD);
                            string l_GUIDStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_UNIQUE_ID);
                            Guid l_ObjGUID = string.IsNullOrEmpty(l_GUIDStr) ? Guid.Empty : new Guid(l_GUIDStr);
                            l_ObjectPoseStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_POSE);
                            l_isMirroredStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_IS_MIRRORED);

                            // Type, X and Y are required and the angle must parse. Pose and mirror
                            // default to 0 and false when missing. Height, size and rotation, when
                            // present, must parse.
                            if ((l_TypeStr != null) && (l_XStr != null) && (l_YStr != null))
                            {
                                // Read type, X, Y
                                l_ReadResult = ParseInt(l_TypeStr, out l_TypeInt);
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseFloat(l_XStr, out l_PlayerXValue);
                                }
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseFloat(l_YStr, out l_PlayerYValue);
                                }
                                if (l_ReadResult)
                                {
                                    l_ReadResult = ParseFloat(l_PlayerAngleStr, out l_PlayerAngleValue);
                                }
                                if (l_ReadResult)
                                {
                                    ParseInt(l_ObjectPoseStr, out l_ObjectPoseValue);
                                    ParseBool(l_isMirroredStr, out l_isMirroredValue);
                                }

                                l_PlayerXValue /= FileManagerSettings.a_MultiplierX;
                                l_PlayerYValue /= FileManagerSettings.a_MultiplierY;                                        
                            }
                            else
                            {
                                l_ReadResult = false;
                            }
                            // Height, size and rotation are parsed only while the result is still
                            // true.
                            if (l_TextHeight != null && l_ReadResult)
                            {
                                l_ReadResult = ParseFloat(l_TextHeight, out l_TextHeightValue);
                            }

                            int sizeInt = 0;
                            if ((l_SizeStr != null) && l_ReadResult)
                            {
                                l_ReadResult = ParseInt(l_SizeStr, out sizeInt);
                            }
                            int rotationInt = 0;
                            if ((l_RotationStr != null) && l_ReadResult)
                            {
                                l_ReadResult = ParseInt(l_RotationStr, out rotationInt);

                            }
                            // White is the default; a custom r/g/b colour in 0 to 255 replaces it
                            // and is applied only when the attribute exists.
                            UnityEngine.Color itemColor = Color.white;
                            if (l_ItemCustomColorStr != null)
                            {
                                string[] l_RGB = l_ItemCustomColorStr.Split(new char[] { '/' });
                                float r, g, b;
                                ParseInt(l_RGB[0], out int value);
                                r = value / 255f;
                                ParseInt(l_RGB[1], out value);
                                g = value / 255f;
                                ParseInt(l_RGB[2], out value);
                                b = value / 255f;
                                itemColor = new Color(r, g, b, 1.0f);
                            }

                            if (l_ReadResult)
                            {
                                // Files whose header set m_InvertGoalsOnOpen swap item types 23
                                // and 24, in both directions.
                                if (m_InvertGoalsOnOpen)
                                {
                                    if (l_TypeInt == 23)
                                    {
                                        l_TypeInt = 24;
                                    }
                                    else if (l_TypeInt == 24)
                                    {
                                        l_TypeInt = 23;
                                    }
                                }

                                ItemView.CustomProperties customProperties = null;
                                // Custom properties exist only for items with a custom image or
                                // name. The image is base64, and a decode failure fails the item.
                                // Width and height are used only when both parse. The 3D and
                                // billboard flags are set only when their attributes exist, and a
                                // value that does not parse gives false.
                                if (l_CustomImgStr != null || l_customNameStr != null)
                                {
                                    customProperties = new ItemView.CustomProperties();

                                    if (l_CustomImgStr != null)
                                    {
                                        try
                                        {
                                            byte[] data = Convert.FromBase64String(l_CustomImgStr);

                                            customProperties.itemTextureBytes = data;
                                        }
                                        catch (Exception)
                                        {
                                            l_ReadResult = false;
                                        }
                                    }

                                    if (l_ReadResult && l_customImageHeightStr != null && l_customImageWidthStr != null)
                                    {
                                        bool parseH = int.TryParse(l_customImageHeightStr, out int h);
                                        bool parseW = int.TryParse(l_customImageWidthStr, out int w);
                                        if (parseH && parseW)
                                        {
                                            customProperties.textureWidth = w;
                                            customProperties.textureHeight = h;
                                        }
                                    }

                                    customProperties.itemName = l_customNameStr;

                                    if (l_custom3DShowingStr != null)
                                    {
                                        bool value = true;
                                        bool.TryParse(l_custom3DShowingStr, out value);

                                        customProperties.showIn3D = value;
                                    }
                                    if (l_customIsBillboardStr != null)
                                    {
                                        bool value = true;
                                        bool.TryParse(l_customIsBillboardStr, out value);

                                        customProperties.isBillboard = value;
                                    }
                                }


                                // Type 29 is read as a text object with its own attributes. Other
                                // types below CROSS become training items, and any other type is
                                // skipped without failing.
                                if (l_TypeInt == 29)
                                {
                                    // Read TEXT attribues
                                    bool textView_fontSizeBool = false;
                                    int textView_fontSizeInt = 0;
                                    string textView_text = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_TEXT);
                                    try
                                    {
                                        // A missing or non-numeric font size is allowed; it gives
                                        // size 0 with the flag false.
                                        textView_fontSizeInt = int.Parse(a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_FONT_SIZE));
                                        textView_fontSizeBool = true;
                                    }
                                    catch
                                    {
                                        textView_fontSizeBool = false;
                                    }
                                    // Width and height are fractions of the collider. Commas are
                                    // replaced by dots so that either decimal separator parses;
                                    // for example 0,25 with a collider 20 wide gives 5. A missing
                                    // width, height, colour or background flag throws to
                                    // OpenBoardFile's catch.
                                    float textView_width_float = float.Parse(a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_WIDTH).Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * BoardManager.m_ColliderWidth;
                                    float textView_heigt_float = float.Parse(a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_HEIGHT).Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * BoardManager.m_ColliderHeight;

                                    string[] l_FontRGB = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_FONT_COLOR).Split(new char[] { '/' });
                                    Color fontColor = new Color(Convert.ToInt32(l_FontRGB[0]), Convert.ToInt32(l_FontRGB[1]), Convert.ToInt32(l_FontRGB[2]));

                                    string[] l_BackgroundRGB = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_BG_COLOR).Split(new char[] { '/' });
                                    bool isActive = bool.Parse(a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_BG_ACTIVE));
                                    Color backgroundColor = new Color(Convert.ToInt32(l_BackgroundRGB[0]), Convert.ToInt32(l_BackgroundRGB[1]), Convert.ToInt32(l_BackgroundRGB[2]), isActive ? 0 : 1);
                                    int rotation3DInt = 0;
                                    string textView_rotation = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_ROTATION);
                                    if (textView_rotation != null)
                                    {
                                        rotation3DInt = int.Parse(textView_rotation);
                                    }
                                    int angleInt = 0;
                                    string textView_angle2d = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_ANGLE_2D);
                                    // An explicit 2D angle wins. Otherwise a 3D rotation of 0
                                    // gives angle 0 and any other rotation gives 2, so rotation 90
                                    // gives 2. With neither attribute the angle is 0.
                                    if (textView_angle2d != null)
                                    {
                                        angleInt = int.Parse(textView_angle2d);
                                    }
                                    else if (textView_rotation != null)
                                    {
                                        angleInt = rotation3DInt == 0 ? 0 : 2;
                                    }

                                    string textView_showsIn3D = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_SHOWS_IN_3D);
                                    bool in3D = true;
                                    // in3D stays true when the attribute is missing or does not
                                    // parse.
                                    if (!string.IsNullOrEmpty(textView_showsIn3D) && !bool.TryParse(textView_showsIn3D, out in3D))
                                    {
                                        in3D = true;
                                    }

                                    string textView_isBillboard = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_IS_BILLBOARD);
                                    bool isBillboard = true;
                                    if (!string.IsNullOrEmpty(textView_showsIn3D) && !bool.TryParse(textView_isBillboard, out isBillboard))
                                    {
                                        isBillboard = true;
                                    }

                                    TextView.TextProperties textProperties = new TextView.TextProperties(textView_text, textView_width_float, textView_heigt_float, isActive, fontColor, backgroundColor, angleInt, in3D, isBillboard, textView_fontSizeBool ? textView_fontSizeInt : 0);
                                    TextView addedTextView = l_CurrentBoardView.m_TextObjects.AddNewText(new ObjectModel(OBJECT_TYPE.TEXT), l_CurrentBoardView, textProperties, textView_fontSizeBool);
                                    // Text objects use the same collider mapping as players, with
                                    // Z taken from the text model's default.
                                    addedTextView.m_PositionX = BoardManager.m_ColliderX + (l_PlayerXValue * BoardManager.m_ColliderWidth);
                                    addedTextView.m_PositionY = BoardManager.m_ColliderY - (l_PlayerYValue * BoardManager.m_ColliderHeight);
                                    addedTextView.m_PositionZ = addedTextView.m_ObjectModel.defaultZ;
                                    addedTextView.m_InField = true;

                                }
                                else if (l_TypeInt < (int)OBJECT_TYPE.CROSS)
                                {
                                    // Compatibility with old projects
                                    if (l_TypeInt == 30)
                                    {
                                        l_TypeInt = (int)OBJECT_TYPE.BALL;

                                    }

                                    // The item gets its position from the fractions and its Z from
                                    // the model's default. Its size multiplier is applied to its
                                    // GameObject scale, and items that rotate with the camera have
                                    // their GameObject turned by the rotation vector.
                                    ObjectModel l_ItemModel = new ObjectModel((OBJECT_TYPE)l_TypeInt);
                                    ObjectView l_ObjectView = l_CurrentBoardView.m_TrainningItems.AddNewItem(l_ItemModel, customProperties);
                                    l_ObjectView.m_PositionX = BoardManager.m_ColliderX + (l_PlayerXValue * BoardManager.m_ColliderWidth);
                                    l_ObjectView.m_PositionY = BoardManager.m_ColliderY - (l_PlayerYValue * BoardManager.m_ColliderHeight);
                                    l_ObjectView.m_PositionZ = l_ObjectView.m_ObjectModel.defaultZ;

                                    ItemView item = (ItemView)l_ObjectView;
                                    item.size = sizeInt;
                                    GameObjectManager.UpdateObjectScale(l_ObjectView.m_AssociatedGameObject, item.GetTotalSizeMultiplier());
                                    item.rotation = rotationInt;
                                    l_ObjectView.m_Angle = l_PlayerAngleValue;

                                    if (l_ItemCustomColorStr != null)
                                    {
                                        item.SetCustomColor(itemColor);
                                    }

                                    if (item.m_ObjectModel.RotatesWithCamera)
                                    {
                                        l_ObjectView.m_AssociatedGameObject.transform.Rotate(item.GetRotationVector());
                                    }
                                    

                                    l_ObjectView.poseIndex = l_ObjectPoseValue;
                                    l_ObjectView.isPoseMirrored = l_isMirroredValue;

                                    // An item without a stored GUID gets a new one, so every item
                                    // has an id.
                                    if (l_ObjGUID == Guid.Empty)
                                    {
                                        l_ObjGUID = Guid.NewGuid();
                                    }
                                    l_ObjectView.m_ObjectModel.m_UniqueId = l_ObjGUID;
                                    l_ObjectView.m_InField = true;

                                    // The height is applied only when the attribute exists; it
                                    // parsed above or the item would not be here.
                                    if (l_TextHeight != null)
                                    {
                                        l_ObjectView.m_Height = l_TextHeightValue;
                                    }
                                }
                            }

                            if (l_ReadResult)
                            {
                                l_ReadResult = ReadNextNode(a_XMLReader);
                            }
                        }
                        else
                        {
                            // Check next node
                            if (a_XMLReader.Name != FileManagerSettings.ITEMS_VIEW_TAG)
                            {
                                // As with team views, a foreign node after some object views fails
                                // the board, while the items end tag is stepped over.
                                if (objectviewCount > 0)
                                {
                                    l_ReadResult = false;
                                }
                                break;
                            }

                            if (a_XMLReader.NodeType == XmlNodeType.EndElement)
                            {
                                l_ReadResult = ReadNextNode(a_XMLReader);
                            }
                            break;
                        }

                    }// While()

                }//Check Item List

                //Load board ink if any
                if (a_XMLReader.Name == FileManagerSettings.INK_TAG)
                {
                    // The board ink element needs a length attribute. A length of 0 or less loads
                    // nothing and still succeeds.
                    int l_InkLength;
                    int formatInt = -1;
                    FileManagerSettings.InkFormatVersion l_InkFormat = FileManagerSettings.InkFormatVersion.MSINK;
                    string lengthStr, inkFormat;

                    lengthStr = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_LENGTH);
                    inkFormat = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_FORMAT);

                    if (lengthStr == null)
                    {
                        l_ReadResult = false;
                    }
                    else
                    {
                        //Parse length
                        l_ReadResult = ParseInt(lengthStr, out l_InkLength);
                        try
                        {
                            ParseInt(inkFormat, out formatInt);
                            if (formatInt != -1)
                            {
                                l_InkFormat = (FileManagerSettings.InkFormatVersion)formatInt;
                            }
                        }
                        catch { }
                        if (l_ReadResult && l_InkLength > 0)
                        {
                            try
                            {
                                TaldeLin.Prancheta.TPInk.Ink inkObj = new TaldeLin.Prancheta.TPInk.Ink();

                                // MSINK and TPINK_COMPRESSED content is read and discarded,
                                // leaving the board an empty Ink. Any other format is decoded from
                                // base64 and loaded as SolneVanInk. Arrow and dashed-stroke links
                                // are then rebuilt for the new ink.
                                if (l_InkFormat == FileManagerSettings.InkFormatVersion.MSINK || l_InkFormat == FileManagerSettings.InkFormatVersion.TPINK_COMPRESSED)
                                {
                                    a_XMLReader.ReadString();
                                }
                                else if (l_InkFormat != FileManagerSettings.InkFormatVersion.TPINK_COMPRESSED)
                                {
                                    inkObj = TaldeLin.Prancheta.TPInk.Ink.Load(ReadBase64Value(a_XMLReader), TaldeLin.Prancheta.TPInk.PersistenceFormat.SolneVanInk, default(TaldeLin.Prancheta.TPInk.Point));
                                }

                                l_CurrentBoardView.m_InkOverlay.Ink = inkObj;
                                RestoreAssociations(l_CurrentBoardView);
                            }
                            catch (Exception e)
                            {
                                Debug.Log("Failed: " + e.Message);
                                // Any ink error is logged and fails the board, so it is not added.
                                l_ReadResult = false;
                            }
                        }
                    }

                    if (l_ReadResult)
                    {
                        // Steps past the ink element to the board's end tag.
                        l_ReadResult = ReadNextNode(a_XMLReader);
                    }

                }

                // Move to next node
                if (l_ReadResult)
                {
                    // The board is added only when the result is still true here. A failed board
                    // also stops the outer loop, and the false result reaches OpenBoardFile.
                    if (toList)
                    {
                        a_BoardList.Add(l_CurrentBoardView);
                    }
                    else
                    {
                        BoardManager.AddBoardView(l_CurrentBoardView);
                    }
                }
            }
            else if (a_XMLReader.Name == FileManagerSettings.BOARD_VIEW_TAG)
            {
                // A board view end tag is stepped over to reach the next board.
                l_ReadResult = ReadNextNode(a_XMLReader);
            }
            else
            {
                // Any other node, such as the end of the board list, stops the loop with the
                // reader left on it.
                break;
            }

        }//while

        return l_ReadResult;
    }//ReadBoardListData

    /// <summary>
    /// Reads animated board views from the reader's position, stepping first when a_ReadNextNode is
    /// true. Each board takes field, camera, connector, trail, godfinger, video, speed, taxonomy
    /// and 3D camera settings from its attributes, then reads optional notes and a series of
    /// frames. Each frame holds ink, up to two team views with one frame per player, and items.
    /// Items are created in the first frame, and later frames only add positions to them by index.
    /// Boards go to a_BoardList when toList is true, otherwise to BoardManager.
    /// </summary>
    private static bool ReadAnimatedBoardListData(XmlTextReader a_XMLReader, List<BoardView> a_BoardList, bool a_ReadNextNode, bool toList = false)
    {
        // A null list is replaced by a local one, so boards collected with toList true are not
        // visible to the caller then.
        if (a_BoardList == null)
        {
            a_BoardList = new List<BoardView>();
        }

        bool l_ReadResult = true;

        AnimatedBoardView l_CurrentBoardView;

        string l_BoardNameStr;
        string l_IndexStr;
        int l_IndexValue = 0;
        float l_CameraX = 0f;
        float l_CameraY = 0f;
        int l_CameraStateValue = 0;
        float l_PlayerXValue = 0;
        float l_PlayerYValue = 0;
        string l_PlayerAngleStr;
        float l_PlayerAngleValue = 0;
        string l_ObjectPoseStr;
        int l_ObjectPoseValue = 0;
        string l_ObjectActionStr;
        int l_ObjectActionValue = -1;
        string l_ObjectActionGKStr;
        int l_ObjectActionGKValue = -1;
        string l_isMirroredStr;
        bool l_isMirroredValue = false;
        string l_showBodyOrientation2DStr;
        bool l_showBodyOrien2D = false;
        bool inField = false;
        bool showInk = UserSettings.DefaultShowInkPath;
        string s_showInk;

        string inkStr;
        string inkLengthStr;
        int inkLength = 0;

        int formatInt = -1;
        FileManagerSettings.InkFormatVersion l_InkFormat = FileManagerSettings.InkFormatVersion.MSINK;

        string l_NewFieldStr;

        string l_XStr;
        string l_YStr;
        float l_CameraFov = 60;

        int l_TeamIndex = 0;
        int l_FrameIndex = 0;
        byte[] inkBytes = null;
        TaldeLin.Prancheta.TPInk.Stroke inkStroke = null;

        string l_FieldTextuteStr;
        string l_FieldPhotoTextuteStr;
        string l_PhotoBGBlackStr;
        string l_PhotoBGColorStr; 
        string l_BlackWhite;
        string l_BlackWhiteBack;
        string l_BlackWhiteFore;
        string l_CameraXStr;
        string l_CameraYStr;
        string l_CameraFovStr;

        string l_Connectors = null;
        string l_ConnectorsColors = null;
        string l_ConnectorsVisibility = null;
        string l_ConnectorsStartEndFrames = null;
        string l_Trails = null;
        string l_Godfingers = null;
        string l_AnimatedSpeed;
        string l_AnimatedPlaySpeed;
        //28-11-2018
        string taxonomyString;
        string b3dDist;
        string b3dPan;
        string b3dPitch;
        string b3dYaw;
        string videoListsStr;

        // Move from BoardList tag
        if (a_ReadNextNode)
        {
            l_ReadResult = ReadNextNode(a_XMLReader);
        }

        // Loading into the board adds one empty animated board, built from the file's team models,
        // before the boards of the file.
        l_CurrentBoardView = new AnimatedBoardView(m_TeamModel1, m_TeamModel2);
        if (!toList)
        {
            BoardManager.AddAnimationBoardView(l_CurrentBoardView);
        }

        while (l_ReadResult)
        {
            if (a_XMLReader.Name == FileManagerSettings.ANIMATED_BOARDVIEW_TAG && a_XMLReader.NodeType == XmlNodeType.Element)
            {
                l_CurrentBoardView = new AnimatedBoardView(m_TeamModel1, m_TeamModel2);
                // Team and frame counters restart for each board.
                l_TeamIndex = 0;
                l_FrameIndex = 0;
                l_BoardNameStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NAME_TAG);

                string l_cameraStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERA_TAG);
                string l_cameraPerspectiveStr= a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERA_PERSPECTIVE_TAG);
                string l_cameraReverseStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERA_REVERSE_TAG);

                l_CurrentBoardView.m_BoardName = l_BoardNameStr;

                l_FieldTextuteStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_TEXTURE);

                l_NewFieldStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NEWFIELD);

                l_FieldPhotoTextuteStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE);

                l_BlackWhite = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE);
                l_BlackWhiteBack = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_BACK);
                l_BlackWhiteFore = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_FORE);

                l_PhotoBGBlackStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE_BLACK_BG);
                l_PhotoBGColorStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE_BG_COLOR);

                l_CameraXStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERAX_TAG);
                l_CameraYStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERAY_TAG);
                l_CameraFovStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CAMERAFOV_TAG);
                l_Connectors = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS);
                l_ConnectorsColors = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_COLORS);
                l_ConnectorsVisibility = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_VISIBILITY);
                l_ConnectorsStartEndFrames = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_START_END_FRAMES);
                l_Trails = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_TRAILS);
                l_Godfingers = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_GODFINGER);
                videoListsStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_VIDEOS);

                //28-11-2018
                taxonomyString = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_TAXONOMIES);
                b3dDist = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_3DDIST);
                b3dPan = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_3DPAN);
                b3dPitch = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_3DPITCH);
                b3dYaw = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_3DYAW);

                l_CurrentBoardView.m_BoardName = l_BoardNameStr;

                if (l_FieldTextuteStr != null)
                {
                    // The field texture rules are the same as for regular boards, except that a
                    // texture that does not parse counts as texture 0 because the ParseInt result
                    // is not checked.
                    ParseInt(l_FieldTextuteStr, out int l_FtextureInt);
                    if(l_FtextureInt != (int)FieldModel.FieldTexture.PHOTO)
                    {
                        l_CurrentBoardView.m_FieldModel.ChangeFieldTexture((FieldModel.FieldTexture)l_FtextureInt);
                    }
                    else
                    {
                        if (l_FieldPhotoTextuteStr != null)
                        {
                            byte[] data = Convert.FromBase64String(l_FieldPhotoTextuteStr);

                            l_CurrentBoardView.m_FieldModel.fieldPhotoTextureBytes = data;
                            l_CurrentBoardView.m_FieldModel.ChangeFieldTexture(FieldModel.FieldTexture.PHOTO);
                        }
                        else
                        {
                            l_CurrentBoardView.m_FieldModel.ChangeFieldTexture(FieldModel.FieldTexture.FULL_PITCH);
                        }
                    }
                }
                else
                {
                    if (l_FieldPhotoTextuteStr != null)
                    {
                        byte[] data = Convert.FromBase64String(l_FieldPhotoTextuteStr);

                        l_CurrentBoardView.m_FieldModel.fieldPhotoTextureBytes = data;
                        l_CurrentBoardView.m_FieldModel.ChangeFieldTexture(FieldModel.FieldTexture.PHOTO);
                    }
                }

                // The photo background rules are the same as for regular boards: the colour is set
                // only when the black-background flag is true.
                if(l_PhotoBGBlackStr != null)
                {
                    bool isBlackBg = true;
                    if (ParseBool(l_PhotoBGBlackStr, out isBlackBg))
                    { l_CurrentBoardView.m_FieldModel.fieldPhotoBGIsBlack = isBlackBg; }

                    if (isBlackBg)
                    {
                        Color colorBg = Color.black;
                        if (l_PhotoBGColorStr != null)
                        {
                            string[] l_RGB = l_PhotoBGColorStr.Split(new char[] { '/' });
                            float r, g, b;
                            ParseInt(l_RGB[0], out int value);
                            r = value / 255f;
                            ParseInt(l_RGB[1], out value);
                            g = value / 255f;
                            ParseInt(l_RGB[2], out value);
                            b = value / 255f;
                            colorBg = new Color(r, g, b, 1.0f);
                        }
                        l_CurrentBoardView.m_FieldModel.photoBGColor = colorBg;
                    }
                }

                // Only the presence of the new-field attribute matters, and the field collider is
                // resized for each board as it is read.
                bool isNewField = l_NewFieldStr != null ? true : false;
                l_CurrentBoardView.m_FieldModel.isNewPhotoColider = isNewField;
                if (l_CurrentBoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO)
                {
                    SportsPositions.SetPhotoFieldColliderBounds(GameObject.Find("Campo").GetComponent<BoxCollider>(), isNewField);
                }
                else
                {
                    SportsPositions.SetFieldColliderBounds(GameObject.Find("Campo").GetComponent<BoxCollider>());
                }


                if (l_BlackWhite != null)
                {
                    if (ParseBool(l_BlackWhite, out bool blackandwhite))
                    { l_CurrentBoardView.m_FieldModel.SetBlackAndWhite(blackandwhite); }
                }

                if (l_BlackWhiteBack != null)
                {
                    Color? back = ReadColorAttribute(a_XMLReader, FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_BACK);
                    if (back != null)
                    { l_CurrentBoardView.m_FieldModel.backgroundColor = back.Value; }
                }

                if (l_BlackWhiteFore != null)
                {
                    Color? fore = ReadColorAttribute(a_XMLReader, FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_FORE);
                    if (fore != null)
                    { l_CurrentBoardView.m_FieldModel.foregroundColor = fore.Value; }
                }

                // Out-of-range camera indexes fall back to the first entry of CameraIndexes, as
                // for regular boards.
                if (l_cameraStr != null)
                {
                    bool p_Result = ParseInt(l_cameraStr, out l_CameraStateValue);
                    bool p_Perspective = false, p_Reverse = false;
                    if (p_Result)
                    {
                        if (l_CameraStateValue >= SportsPositions.CameraThumbs.Length)
                        {
                            l_CameraStateValue = SportsPositions.CameraIndexes[0];
                        }

                        if (l_cameraPerspectiveStr != null)
                        { ParseBool(l_cameraPerspectiveStr, out p_Perspective); }
                        if (l_cameraReverseStr != null)
                        { ParseBool(l_cameraReverseStr, out p_Reverse); }
                        l_CurrentBoardView.m_Camera.cameraIndex = l_CameraStateValue;
                        l_CurrentBoardView.m_Camera.perspective = p_Perspective;
                        l_CurrentBoardView.m_Camera.reverse = p_Reverse;
                    }                        
                }

                if ((l_CameraXStr != null) && (l_CameraYStr != null) && (l_CameraFovStr != null))
                {
                    bool result = ParseFloat(l_CameraXStr, out l_CameraX);
                    if (result) { result = ParseFloat(l_CameraYStr, out l_CameraY); }
                    if (result) { result = ParseFloat(l_CameraFovStr, out l_CameraFov); }
                }

                // Connector groups, colours, visibility and start/end frames use the same formats
                // and per-position matching as regular boards.
                if (!string.IsNullOrEmpty(l_Connectors))
                {
                    string[] connectors = l_Connectors.Split(':');
                    foreach (var item in connectors)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            string[] ids = item.Split(';');
                            ConnectorView cv = l_CurrentBoardView.m_Connectors.AddNewConnector();
                            foreach (var guid in ids)
                            {
                                if (!string.IsNullOrEmpty(guid))
                                {
                                    try
                                    {
                                        Guid playerId = new Guid(guid);
                                        l_CurrentBoardView.m_Connectors.AddPlayerToConnector(cv, playerId);
                                    }
                                    catch (Exception)
                                    {
                                        l_ReadResult = false;
                                    }
                                }
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(l_ConnectorsColors))
                {
                    string[] connectorsHex = l_ConnectorsColors.Split(':');
                    for (int i = 0; i < connectorsHex.Length; i++)
                    {
                        string[] rgba = connectorsHex[i].Split(',');
                        try
                        {
                            float r = float.Parse(rgba[0], CultureInfo.InvariantCulture);
                            float g = float.Parse(rgba[1], CultureInfo.InvariantCulture);
                            float b = float.Parse(rgba[2], CultureInfo.InvariantCulture);
                            float a = float.Parse(rgba[3], CultureInfo.InvariantCulture);
                            l_CurrentBoardView.m_Connectors.connectors[i].color = new Color(r, g, b, a);
                        }
                        catch (Exception) { }

                    }
                }
                if (!string.IsNullOrEmpty(l_ConnectorsVisibility))
                {
                    string[] connections = l_ConnectorsVisibility.Split(':');
                    for (int i = 0; i < connections.Length; i++)
                    {
                        try
                        {
                            l_CurrentBoardView.m_Connectors.connectors[i].isVisible = bool.Parse(connections[i]);
                        }
                        catch { }

                    }
                }
                if (!string.IsNullOrEmpty(l_ConnectorsStartEndFrames))
                {
                    string[] startEndFrames = l_ConnectorsStartEndFrames.Split(':');
                    for (int i = 0; i < startEndFrames.Length; i++)
                    {
                        string[] indexes = startEndFrames[i].Split('/');
                        try
                        {
                            l_CurrentBoardView.m_Connectors.connectors[i].startIndex = int.Parse(indexes[0]);
                            l_CurrentBoardView.m_Connectors.connectors[i].endIndex = int.Parse(indexes[1]);
                        }
                        catch { }
                    }
                }

                // A rejected trail or godfinger leaves the board without that whole set.
                if (!string.IsNullOrEmpty(l_Trails))
                {
                    string[] trails = l_Trails.Split(';');
                    Trails trailsModel = new Trails();
                    foreach (var item in trails)
                    {
                        TrailView tv;
                        l_ReadResult = ParseTrail(item, out tv);
                        if (!l_ReadResult)
                        { break; }
                        trailsModel.trailList.Add(tv);
                    }
                    if (l_ReadResult)
                    {
                        l_CurrentBoardView.m_Trails = trailsModel;
                    }
                }

                if (!string.IsNullOrEmpty(l_Godfingers))
                {
                    string[] godfingers = l_Godfingers.Split(';');
                    Godfingers godfingerModel = new Godfingers();
                    foreach (var item in godfingers)
                    {
                        GodfingerView gv;
                        l_ReadResult = ParseGodfinger(item, out gv);
                        if (!l_ReadResult)
                        { break; }
                        godfingerModel.godfingerList.Add(gv);
                    }
                    if (l_ReadResult)
                    {
                        l_CurrentBoardView.m_Godfingers = godfingerModel;
                    }
                }

                if (!string.IsNullOrEmpty(videoListsStr))
                {
                    l_CurrentBoardView.m_VideoList = YoutubeVideoList.Deserialize(videoListsStr);
                }

                l_AnimatedSpeed = a_XMLReader.GetAttribute(FileManagerSettings.ANIMATED_BOARDVIEW_SPEED_TAG);
                l_AnimatedPlaySpeed = a_XMLReader.GetAttribute(FileManagerSettings.ANIMATED_BOARDVIEW_SPEED_FLOAT_TAG);

                // The speed mode is used only when it is an integer from 0 to
                // PLAY_FRAME_MODE_COUNT minus 1. The float play speed, in the invariant culture,
                // is used only when positive, for example 1.5. Bad values are ignored.
                if (l_AnimatedSpeed != null)
                {
                    try
                    {
                        int speedValue = int.Parse(l_AnimatedSpeed);
                        if (speedValue < AnimatedBoardManager.PLAY_FRAME_MODE_COUNT && speedValue >= 0)
                        {
                            l_CurrentBoardView.SetSpeed(speedValue);
                        }
                    }
                    catch (Exception) { }
                }
                if (l_AnimatedPlaySpeed != null)
                {
                    try
                    {
                        float speedValue = float.Parse(l_AnimatedPlaySpeed, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        if (speedValue > 0f)
                        {
                            l_CurrentBoardView.SetPlaySpeed(speedValue);
                        }
                    }
                    catch (Exception) { }
                }

                l_BoardNameStr = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NAME_TAG);
                l_CurrentBoardView.m_BoardName = l_BoardNameStr;

                l_TeamIndex = 0;

                // Steps into the board's children. The taxonomy and 3D camera below only use
                // attributes already read.
                l_ReadResult = ReadNextNode(a_XMLReader);
                if (!string.IsNullOrEmpty(taxonomyString))
                {
                    l_CurrentBoardView.m_ActiveTaxonomyIndexes = BoardManager.m_TaxonomyManager.ParseTaxonomyIndexesString(taxonomyString);
                }

                if (!string.IsNullOrEmpty(b3dDist) && !string.IsNullOrEmpty(b3dPan) && !string.IsNullOrEmpty(b3dPitch) && !string.IsNullOrEmpty(b3dYaw))
                {
                    l_CurrentBoardView.m_Board3DCameraInfo = new BoardView3DCameraInfo();
                    var x = ReadVector3(b3dPan);
                    if (x != null)
                    {
                        l_CurrentBoardView.m_Board3DCameraInfo.panOffset = x.Value;
                    }

                    // Each of distance, pitch and yaw becomes 0 when it does not parse.
                    float num = 0.0f;
                    ParseFloat(b3dDist, out num);
                    l_CurrentBoardView.m_Board3DCameraInfo.distance = num;
                    ParseFloat(b3dPitch, out num);
                    l_CurrentBoardView.m_Board3DCameraInfo.pitch = num;
                    ParseFloat(b3dYaw, out num);
                    l_CurrentBoardView.m_Board3DCameraInfo.yaw = num;
                }

                //Load board comments, if any.
                while (a_XMLReader.Name == FileManagerSettings.BOARD_NOTES_TAG)
                {
                    // Each notes element is read where the reader stands, then the reader steps
                    // on.
                    l_ReadResult = ReadNotesCommentsAndInk(a_XMLReader, l_CurrentBoardView);
                    if (l_ReadResult)
                    {
                        l_ReadResult = ReadNextNode(a_XMLReader);
                    }
                }

                // Read frames
                while (l_ReadResult)
                {
                    // Each frame start tag adds a frame. The first frame reuses the board's
                    // existing frame, and later ones are appended with zero-based indices; for
                    // example the third frame tag appends frame 2.
                    if (a_XMLReader.Name == FileManagerSettings.ANIMATED_FRAME_TAG && a_XMLReader.NodeType == XmlNodeType.Element)
                    {
                        l_TeamIndex = 0;
                        // Steps into the frame's first child, where the frame ink is expected.
                        l_ReadResult = ReadNextNode(a_XMLReader);

                        l_FrameIndex++;
                        if (l_FrameIndex > 1)
                        {
                            l_CurrentBoardView.AddFrameFromFile(new AnimatedBoardFrameModel(l_FrameIndex - 1));
                        }

                        if (l_ReadResult)
                        {
                            // When the frame's first child is an ink element with a length
                            // attribute, its base64 text becomes strokes that are added to the
                            // board's ink overlay and assigned to the current frame.
                            if (a_XMLReader.Name == FileManagerSettings.INK_TAG && a_XMLReader.NodeType == XmlNodeType.Element)
                            {
                                inkLengthStr = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_LENGTH);
                                inkStr = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_FORMAT);
                                if (inkLengthStr != null)
                                {
                                    //Parse length
                                    l_ReadResult = ParseInt(inkLengthStr, out inkLength);
                                    try
                                    {
                                        ParseInt(inkStr, out formatInt);
                                        if (formatInt != -1)
                                        {
                                            l_InkFormat = (FileManagerSettings.InkFormatVersion)formatInt;
                                        }
                                    }
                                    catch { }
                                    inkBytes = new byte[inkLength];
                                    try
                                    {
                                        inkBytes = ReadBase64Value(a_XMLReader);
                                        // l_FrameIndex is 1-based, so the frame slot used is
                                        // l_FrameIndex - 1, the one created or reused above.
                                        l_CurrentBoardView.m_BoardFrames[l_FrameIndex - 1].SetStrokesFromFile(l_CurrentBoardView.m_InkOverlay.AddStrokesFromFile(StrokeListFromBytes(inkBytes, l_CurrentBoardView)));
                                    }
                                    catch (Exception)
                                    {
                                        l_ReadResult = false;
                                    }
                                }

                            }
                            else
                            {
                                l_ReadResult = false;
                            }

                        }

                        // Steps past the frame ink to the team views.
                        l_ReadResult = ReadNextNode(a_XMLReader);

                        // Read team players
                        for (int teamsIndex = 0; teamsIndex < 2 && l_ReadResult; teamsIndex++)
                        {

                            // The team views are walked as on regular boards, but each animated
                            // player view appends one frame to an existing player picked by index,
                            // so a player's frames are built in the order the frame tags appear.
                            int playerviewCount = 0;
                            // Check for TEAMVIEW_TAG
                            if (a_XMLReader.Name != FileManagerSettings.TEAM_VIEW_TAG)
                            {
                                break;
                            }

                            // l_TeamIndex becomes 1 for the first team view and 2 for the second;
                            // any value other than 1 selects m_TeamView2.
                            l_TeamIndex++;

                            l_ReadResult = ReadNextNode(a_XMLReader);

                            // Read Players
                            while (l_ReadResult)
                            {
                                if (a_XMLReader.Name == FileManagerSettings.ANIMATED_PLAYERVIEW_TAG)
                                {
                                    playerviewCount++;

                                    l_IndexStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_INDEX);
                                    // The in-field flag is required here: bool.Parse throws on a
                                    // missing or bad value, and OpenBoardFile's catch handles it.
                                    inField = bool.Parse(a_XMLReader.GetAttribute(FileManagerSettings.ANIMATED_PLAYER_VIEW_INFIELD_ATTR));
                                    l_XStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_X);
                                    l_YStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_Y);

                                    l_PlayerAngleStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_A);

                                    l_ObjectPoseStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_BODY_ORIENTATION);

                                    l_ObjectActionStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_ACTION_ANIMATION_3D);
                                    l_ObjectActionGKStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_GKBLOCK_ANIMATION_3D);
                                    l_isMirroredStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_ACTION_ANIMATION_3D_MIRRORED);

                                    l_showBodyOrientation2DStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_SHOW_BODY_ORIENTATION_2D);

                                    inkLengthStr = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_LENGTH);
                                    inkStr = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_FORMAT);
                                    s_showInk = a_XMLReader.GetAttribute(FileManagerSettings.ANIMATED_PLAYER_VIEW_SHOWINKPATH_ATTR);
                                    string badgesStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_BADGES);
                                    string bibStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_BIB);
                                    Color bibColor = Color.white;

                                    string l_possessedBallStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_POSSESSED_BALL);
                                    inkStroke = null;
                                    // Read Player index, X, Y
                                    if ((l_IndexStr != null) && (l_XStr != null) && (l_YStr != null))
                                    {
                                        // Index, X, Y and angle must parse, and the ink length and
                                        // show-ink flag must parse when present. Pose, action,
                                        // goalkeeper action and mirror are optional.
                                        l_ReadResult = ParseInt(l_IndexStr, out l_IndexValue);

                                        if (l_ReadResult)
                                        {
                                            l_ReadResult = ParseFloat(l_XStr, out l_PlayerXValue);
                                        }

                                        if (l_ReadResult)
                                        {
                                            l_ReadResult = ParseFloat(l_YStr, out l_PlayerYValue);
                                        }

                                        if (l_ReadResult)
                                        {
                                            l_ReadResult = ParseFloat(l_PlayerAngleStr, out l_PlayerAngleValue);
                                        }

                                        l_PlayerXValue /= FileManagerSettings.a_MultiplierX;
                                        l_PlayerYValue /= FileManagerSettings.a_MultiplierY;

                                        if (l_ReadResult && inkLengthStr != null)
                                        {
                                            l_ReadResult = ParseInt(inkLengthStr, out inkLength);
                                        }

                                        if (l_ReadResult && s_showInk != null)
                                        {
                                            l_ReadResult = ParseBool(s_showInk, out showInk);
                                        }

                                        if (l_showBodyOrientation2DStr != null)
                                        {
                                            ParseBool(l_showBodyOrientation2DStr, out l_showBodyOrien2D);
                                        }

                                        if (l_ObjectPoseStr != null)
                                        {
                                            ParseInt(l_ObjectPoseStr, out l_ObjectPoseValue);
                                        }

                                        // An action of -1 means none. Only values of 0 or more are
                                        // stored on the frame below, so the frame keeps its
                                        // default otherwise.
                                        if (l_ObjectActionStr != null)
                                        {
                                            ParseInt(l_ObjectActionStr, out l_ObjectActionValue, -1);
                                        }
                                        else
                                        {
                                            l_ObjectActionValue = -1;
                                        }

                                        if (l_ObjectActionGKStr != null)
                                        {
                                            ParseInt(l_ObjectActionGKStr, out l_ObjectActionGKValue, -1);
                                        }
                                        else
                                        {
                                            l_ObjectActionGKValue = -1;
                                        }

                                        if (l_isMirroredStr != null)
                                        {
                                            ParseBool(l_isMirroredStr, out l_isMirroredValue);
                                        }
                                        else
                                        {
                                            l_isMirroredValue = false;
                                        }

                                        if (l_ReadResult)
                                        {
                                            try
                                            {
                                                ParseInt(inkStr, out formatInt);
                                                if (formatInt != -1)
                                                {
                                                    l_InkFormat = (FileManagerSettings.InkFormatVersion)formatInt;
                                                }
                                            }
                                            catch { }
                                        }

                                        // Per-player ink is a single stroke: the first stroke
                                        // decoded from the base64 text, which is also added to the
                                        // board overlay.
                                        if (l_ReadResult && inkLengthStr != null)
                                        {
                                            inkBytes = new byte[inkLength];
                                            try
                                            {
                                                inkBytes = ReadBase64Value(a_XMLReader);
                                                inkStroke = StrokeFromBytes(inkBytes, l_CurrentBoardView);
                                            }
                                            catch (Exception)
                                            {
                                                l_ReadResult = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        l_ReadResult = false;
                                    }

                                    if (bibStr != null)
                                    {
                                        string[] l_RGB = bibStr.Split(new char[] { '/' });
                                        float r, g, b;
                                        ParseInt(l_RGB[0], out int value);
                                        r = value / 255f;
                                        ParseInt(l_RGB[1], out value);
                                        g = value / 255f;
                                        ParseInt(l_RGB[2], out value);
                                        b = value / 255f;
                                        bibColor = new Color(r, g, b, 1.0f);
                                    }
                                    if (l_ReadResult)
                                    {
                                        Vector3 playerLocation = new Vector3();
                                        TeamView tempTeamView = l_TeamIndex == 1 ? l_CurrentBoardView.m_TeamView1 : l_CurrentBoardView.m_TeamView2;
                                        playerLocation.x = BoardManager.m_ColliderX + (l_PlayerXValue * BoardManager.m_ColliderWidth);
                                        playerLocation.y = BoardManager.m_ColliderY - (l_PlayerYValue * BoardManager.m_ColliderHeight);
                                        playerLocation.z = ObjectModel.DefaultZForType(OBJECT_TYPE.PLAYER);
                                        Guid possessedBallId = string.IsNullOrEmpty(l_possessedBallStr) ? Guid.Empty : new Guid(l_possessedBallStr);

                                        // Out-of-range indices are skipped without failing. The
                                        // frame gets the position, angle, field flag, possessed
                                        // ball and stroke, then the orientation and actions read
                                        // above.
                                        if (l_IndexValue < tempTeamView.m_PlayerViewList.Count)
                                        {
                                            AnimatedPlayerFrameModel tempFm = tempTeamView.m_PlayerViewList[l_IndexValue].AddFrameFromFile(playerLocation, l_PlayerAngleValue, inField, possessedBallId, inkStroke, l_CurrentBoardView, AnimatedObjectView.BodyOrientation.Front);
                                            // The frame is created with the Front orientation and
                                            // then set to the pose from the file.
                                            tempFm.m_BodyOrientation = (AnimatedObjectView.BodyOrientation)l_ObjectPoseValue;
                                            if (l_ObjectActionValue >= 0)
                                            {
                                                tempFm.m_3DAnimationAction = (AnimationAction.ACTION_TYPE)l_ObjectActionValue;
                                            }
                                            if (l_ObjectActionGKValue >= 0)
                                            {
                                                tempFm.m_3DGKBlockAction = (AnimationAction.ACTION_TYPE)l_ObjectActionGKValue;
                                            }
                                            tempFm.m_IsActionMirrored = l_isMirroredValue;

                                            // The body orientation flag is stored on the player
                                            // view, not on the frame, so the last frame read
                                            // decides it.
                                            tempTeamView.m_PlayerViewList[l_IndexValue].m_ShowPlayerBodyOrientation = l_showBodyOrien2D;
                                            if (!l_showBodyOrien2D && l_PlayerAngleValue == 0f)
                                            {
                                                l_PlayerAngleValue = AnimatedObjectView.GetDefaultPlayerAngle(l_TeamIndex == 1, false); //Fix old projects.
                                                tempFm.m_Angle = l_PlayerAngleValue;
                                            }

                                            if (badgesStr != null)
                                            {
                                                // A rejected badge string sets the result to false,
                                                // which ends this team view's walk.
                                                l_ReadResult = tempTeamView.m_PlayerViewList[l_IndexValue].badges.ParseBadges(badgesStr);
                                            }

                                            if (bibStr != null)
                                            {
                                                tempTeamView.m_PlayerViewList[l_IndexValue].bib = bibColor;
                                                tempTeamView.m_PlayerViewList[l_IndexValue].overrideBibColor = true;
                                            }
                                        }
                                    }

                                    if (l_ReadResult)
                                    {
                                        l_ReadResult = ReadNextNode(a_XMLReader);
                                    }
                                }
                                else
                                {
                                    // Check next TeamView node
                                    if (a_XMLReader.Name != FileManagerSettings.TEAM_VIEW_TAG)
                                    {
                                        // A foreign node after some player views fails the board;
                                        // a team view end tag is stepped over, as on regular
                                        // boards.
                                        if (playerviewCount > 0)
                                        {
                                            l_ReadResult = false;
                                        }
                                        break;
                                    }

                                    if (a_XMLReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        l_ReadResult = ReadNextNode(a_XMLReader);
                                    }
                                    break;
                                }

                            }
                        }

                        // Read Items
                        if (a_XMLReader.Name == FileManagerSettings.ITEMS_VIEW_TAG)
                        {

                            // These item fields are declared once for all object views of this
                            // frame, so each one is overwritten for every item.
                            string itemName = null, itemFlyingStr = null, itemHeightStr = null;
                            float itemHeight = 0f;
                            bool itemFlying = false;
                            int itemTypeInt = 0;

                            // Go to objectView tag
                            int objectviewCount = 0;
                            l_ReadResult = ReadNextNode(a_XMLReader);
                            
                            while (l_ReadResult)
                            {
                                if (a_XMLReader.Name == FileManagerSettings.ANIMATED_OBJECT_VIEW_TAG)
                                {
                                    objectviewCount++;
                                    itemName = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_TYPE_TAG);
                                    l_IndexStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_INDEX);
                                    // The in-field flag is required for items too.
                                    inField = bool.Parse(a_XMLReader.GetAttribute(FileManagerSettings.ANIMATED_PLAYER_VIEW_INFIELD_ATTR));
                                    itemFlyingStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_IS_FLYING);
                                    l_XStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_X);
                                    l_YStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_Y);
                                    l_PlayerAngleStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_A);
                                    inkLengthStr = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_LENGTH);
                                    inkStr = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_FORMAT);
                                    l_ObjectPoseStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_BODY_ORIENTATION);
                                    itemHeightStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_HEIGHT);
                                    string l_GUIDStr = a_XMLReader.GetAttribute(FileManagerSettings.PLAYER_MODEL_UNIQUE_ID);
                                    Guid l_ObjGUID = Guid.Empty;
                                    inkStroke = null;

                                    string l_SizeStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_SIZE);
                                    string l_RotationStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_ROTATION);

                                    string itemColorStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_COLOR);
                                    string customImageStr = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE);
                                    string customName = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_NAME);
                                    string customWidth = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE_WIDTH);
                                    string customHeigth = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE_HEIGHT);
                                    string customShowing = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_SHOW_3D);
                                    string customIsBillboard = a_XMLReader.GetAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IS_BILLBOARD);

                                    //Text
                                    string textView_text = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_TEXT);
                                    string textView_width = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_WIDTH);
                                    string textView_heigt = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_HEIGHT);
                                    float textView_width_float = 0f;
                                    float textView_heigt_float = 0f;
                                    // Text width and height are used only when both exist. They
                                    // are parsed in the invariant culture with no comma
                                    // replacement, so a dot is expected as the decimal separator.
                                    if (textView_width != null && textView_heigt != null)
                                    {
                                        textView_width_float = float.Parse(textView_width, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * BoardManager.m_ColliderWidth;
                                        textView_heigt_float = float.Parse(textView_heigt, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * BoardManager.m_ColliderHeight;

                                    }
                                    bool textView_fontSizeBool = false;
                                    int textView_fontSizeInt = 0;
                                    try
                                    {
                                        textView_fontSizeInt = int.Parse(a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_FONT_SIZE));
                                        textView_fontSizeBool = true;
                                    }
                                    catch
                                    {
                                        textView_fontSizeBool = false;
                                    }
                                    string textView_fontColor = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_FONT_COLOR);
                                    string textView_bgColor = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_BG_COLOR);
                                    string textView_rotation = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_ROTATION);
                                    string textView_angle2d = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_ANGLE_2D);
                                    string textView_showsIn3D = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_SHOWS_IN_3D);
                                    string textView_bgActive = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_BG_ACTIVE);
                                    string textView_isBillboard = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_IS_BILLBOARD);
                                    string textView_pinned = a_XMLReader.GetAttribute(FileManagerSettings.TEXT_VIEW_ATTR_PINNED);

                                    if (l_IndexStr != null && l_XStr != null && l_YStr != null)
                                    {
                                        l_ReadResult = ParseInt(l_IndexStr, out l_IndexValue);
                                        // An item without a type attribute counts as type 0.
                                        if (itemName == null)
                                        {
                                            itemTypeInt = 0;
                                        }
                                        else
                                        {
                                            l_ReadResult = ParseInt(itemName, out itemTypeInt);
                                        }

                                        if (l_ReadResult)
                                        {
                                            l_ReadResult = ParseFloat(l_XStr, out l_PlayerXValue);
                                        }

                                        if (l_ReadResult)
                                        {
                                            l_ReadResult = ParseFloat(l_YStr, out l_PlayerYValue);
                                        }

                                        if (l_ReadResult)
                                        {
                                            // Unlike players, an item angle that does not parse
                                            // does not fail the item; it becomes 0.
                                            ParseFloat(l_PlayerAngleStr, out l_PlayerAngleValue);
                                        }

                                        l_PlayerXValue /= FileManagerSettings.a_MultiplierX;
                                        l_PlayerYValue /= FileManagerSettings.a_MultiplierY;

                                        if (l_ReadResult && inkLengthStr != null)
                                        {
                                            l_ReadResult = ParseInt(inkLengthStr, out inkLength);
                                        }

                                        if (l_ReadResult)
                                        {
                                            try
                                            {
                                                ParseInt(inkStr, out formatInt);
                                                if (formatInt != -1)
                                                {
                                                    l_InkFormat = (FileManagerSettings.InkFormatVersion)formatInt;
                                                }
                                            }
                                            catch { }
                                        }

                                        if (l_ReadResult && inkLengthStr != null)
                                        {
                                            inkBytes = new byte[inkLength];
                                            try
                                            {
                                                inkBytes = ReadBase64Value(a_XMLReader);
                                                inkStroke = StrokeFromBytes(inkBytes, l_CurrentBoardView);
                                            }
                                            catch (Exception)
                                            {
                                                l_ReadResult = false;
                                            }
                                        }

                                        if (l_ReadResult)
                                        {
                                            // The flying flag is false when missing or when it
                                            // does not parse.
                                            itemFlying = ParseBool(itemFlyingStr, out itemFlying) ? itemFlying : false;
                                        }
                                    }
                                    else
                                    {
                                        l_ReadResult = false;
                                    }

                                    int itemSizeInt = 0;
                                    if (l_ReadResult && l_SizeStr != null)
                                    {
                                        l_ReadResult = ParseInt(l_SizeStr, out itemSizeInt);
                                    }

                                    int itemRotationInt = 0;
                                    if (l_ReadResult && l_RotationStr != null)
                                    {
                                        l_ReadResult = ParseInt(l_RotationStr, out itemRotationInt);
                                    }

                                    UnityEngine.Color itemColor = Color.white;
                                    if (itemColorStr != null)
                                    {
                                        string[] l_RGB = itemColorStr.Split(new char[] { '/' });
                                        float r, g, b;
                                        ParseInt(l_RGB[0], out int value);
                                        r = value / 255f;
                                        ParseInt(l_RGB[1], out value);
                                        g = value / 255f;
                                        ParseInt(l_RGB[2], out value);
                                        b = value / 255f;
                                        itemColor = new Color(r, g, b, 1.0f);
                                    }

                                    if (l_ReadResult)
                                    {
                                        // Types of 53 or more fall back to 0.
                                        if(itemTypeInt >= 53)
                                        {
                                            itemTypeInt = 0;
                                        }

                                        // Items and texts are created only in the first frame. In
                                        // later frames the same index points at the objects
                                        // created then, so an item's position within its list,
                                        // text or other, must match across frames.
                                        if (l_FrameIndex == 1)
                                        {
                                            // The goal swap uses the named goal types and happens
                                            // only here, when the item is created.
                                            if (m_InvertGoalsOnOpen)
                                            {
                                                if (itemTypeInt == (int)OBJECT_TYPE.REDGOAL)
                                                {
                                                    itemTypeInt = (int)OBJECT_TYPE.GREENGOAL;
                                                }
                                                else if (itemTypeInt == (int)OBJECT_TYPE.GREENGOAL)
                                                {
                                                    itemTypeInt = (int)OBJECT_TYPE.REDGOAL;
                                                }
                                            }

                                            ItemView.CustomProperties customProperties = null;
                                            if (customImageStr != null || customName != null)
                                            {
                                                customProperties = new ItemView.CustomProperties();
                                                if (customImageStr != null)
                                                {
                                                    try
                                                    {
                                                        byte[] data = Convert.FromBase64String(customImageStr);

                                                        customProperties.itemTextureBytes = data;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        l_ReadResult = false;
                                                    }
                                                }

                                                if (l_ReadResult && customHeigth != null && customWidth != null)
                                                {
                                                    bool parseW = int.TryParse(customWidth, out int w);
                                                    bool parseH = int.TryParse(customHeigth, out int h);
                                                    if (parseH && parseW)
                                                    {
                                                        customProperties.textureWidth = w;
                                                        customProperties.textureHeight = h;
                                                    }
                                                }

                                                customProperties.itemName = customName;

                                                if (customShowing != null)
                                                {
                                                    bool value = true;
                                                    bool.TryParse(customShowing, out value);

                                                    customProperties.showIn3D = value;
                                                }

                                                if (customIsBillboard != null)
                                                {
                                                    bool value = true;
                                                    bool.TryParse(customIsBillboard, out value);

                                                    customProperties.isBillboard = value;
                                                }
                                            }

                                            // A text item needs font colour, background colour and
                                            // background flag; a missing one throws to
                                            // OpenBoardFile's catch.
                                            if (itemTypeInt == 29)
                                            {
                                                string[] l_FontRGB = textView_fontColor.Split(new char[] { '/' });
                                                Color fontColor = new Color(Convert.ToInt32(l_FontRGB[0]), Convert.ToInt32(l_FontRGB[1]), Convert.ToInt32(l_FontRGB[2]));

                                                string[] l_BackgroundRGB = textView_bgColor.Split(new char[] { '/' });
                                                bool isActive = bool.Parse(textView_bgActive);
                                                Color backgroundColor = new Color(Convert.ToInt32(l_BackgroundRGB[0]), Convert.ToInt32(l_BackgroundRGB[1]), Convert.ToInt32(l_BackgroundRGB[2]), isActive ? 0 : 1);
                                                int rotation3DInt = 0;
                                                if (textView_rotation != null)
                                                {
                                                    rotation3DInt = int.Parse(textView_rotation);
                                                }
                                                int angleInt = 0;
                                                if (textView_angle2d != null)
                                                {
                                                    angleInt = int.Parse(textView_angle2d);
                                                }
                                                else if (textView_rotation != null)
                                                {
                                                    angleInt = rotation3DInt == 0 ? 0 : 2;
                                                }

                                                bool in3D = true;
                                                if (!string.IsNullOrEmpty(textView_showsIn3D) && !bool.TryParse(textView_showsIn3D, out in3D))
                                                {
                                                    in3D = true;
                                                }
                                                bool isBillboard = true;
                                                if (!string.IsNullOrEmpty(textView_showsIn3D) && !bool.TryParse(textView_isBillboard, out isBillboard))
                                                {
                                                    isBillboard = true;
                                                }

                                                // A text is pinned, and so not movable, when the
                                                // attribute is missing or empty; any present value
                                                // other than true unpins it.
                                                bool isPinned = true;
                                                if (!string.IsNullOrEmpty(textView_pinned))
                                                {
                                                    bool.TryParse(textView_pinned, out isPinned);
                                                }

                                                TextView.TextProperties textProperties = new TextView.TextProperties(textView_text, textView_width_float, textView_heigt_float, isActive, fontColor, backgroundColor, angleInt, in3D, isBillboard, textView_fontSizeBool ? textView_fontSizeInt : 0);
                                                TextView addedTextView = l_CurrentBoardView.m_TextObjects.AddNewText(new ObjectModel(OBJECT_TYPE.TEXT), l_CurrentBoardView, textProperties, textView_fontSizeBool);
                                                addedTextView.m_NotMovable = isPinned;
                                                addedTextView.m_PositionX = BoardManager.m_ColliderX + (l_PlayerXValue * BoardManager.m_ColliderWidth);
                                                addedTextView.m_PositionY = BoardManager.m_ColliderY - (l_PlayerYValue * BoardManager.m_ColliderHeight);
                                                addedTextView.m_PositionZ = addedTextView.m_ObjectModel.defaultZ;
                                                addedTextView.m_InField = true;
                                            }
                                            else if (itemTypeInt < (int)OBJECT_TYPE.CROSS)
                                            {
                                                ObjectModel l_ItemModel = new ObjectModel((OBJECT_TYPE)itemTypeInt);
                                                AnimatedObjectView l_ObjectView = l_CurrentBoardView.m_TrainningItems.AddNewItem(l_ItemModel, l_CurrentBoardView, customProperties);

                                                // Only a non-empty GUID attribute sets the id, and
                                                // Guid.Empty there is replaced by a new GUID. A
                                                // malformed value throws to OpenBoardFile's catch.
                                                if (!string.IsNullOrEmpty(l_GUIDStr))
                                                {
                                                    l_ObjGUID = new Guid(l_GUIDStr);
                                                    if (l_ObjGUID == Guid.Empty)
                                                    {
                                                        l_ObjGUID = Guid.NewGuid();
                                                    }

                                                    l_ObjectView.m_ObjectModel.m_UniqueId = l_ObjGUID;
                                                }

                                                ItemView item = (ItemView)l_ObjectView;
                                                item.size = itemSizeInt;
                                                // The size multiplier is applied to the item's
                                                // GameObject scale right away, before its first
                                                // frame is added.
                                                GameObjectManager.UpdateObjectScale(l_ObjectView.m_AssociatedGameObject, item.GetTotalSizeMultiplier());
                                                item.rotation = itemRotationInt;

                                                if (itemColorStr != null)
                                                {
                                                    item.SetCustomColor(itemColor);
                                                }

                                                if (itemHeightStr != null && l_ReadResult)
                                                {
                                                    // A height that does not parse fails the item, but
                                                    // the value 0 from ParseFloat is still stored below.
                                                    l_ReadResult = ParseFloat(itemHeightStr, out itemHeight);
                                                }

                                                if (itemHeightStr != null)
                                                {
                                                    item.m_Height = itemHeight;
                                                }

                                                if (l_ObjectView.m_ObjectModel.RotatesWithCamera)
                                                {
                                                    l_ObjectView.m_AssociatedGameObject.transform.Rotate(item.GetRotationVector());
                                                }
                                            }
                                        }

                                        Vector3 objLocation = new Vector3();

                                        if (l_ObjectPoseStr != null)
                                        {
                                            ParseInt(l_ObjectPoseStr, out l_ObjectPoseValue);
                                        }

                                        // Every frame, the first included, adds one position frame
                                        // to the object at this index: text objects from the text
                                        // list at the text Z, others from the item list at the
                                        // player Z. An index with no object throws to
                                        // OpenBoardFile's catch.
                                        if (itemTypeInt == 29)
                                        {
                                            objLocation.x = BoardManager.m_ColliderX + (l_PlayerXValue * BoardManager.m_ColliderWidth);
                                            objLocation.y = BoardManager.m_ColliderY - (l_PlayerYValue * BoardManager.m_ColliderHeight);
                                            objLocation.z = ObjectModel.DefaultZForType(OBJECT_TYPE.TEXT);

                                            l_CurrentBoardView.m_TextObjects.textList[l_IndexValue].AddFrameFromFile(objLocation, l_PlayerAngleValue, inField, inkStroke, l_CurrentBoardView, false, AnimatedObjectView.BodyOrientation.Front, AnimationAction.ACTION_TYPE.UNSET, false, AnimationAction.ACTION_TYPE.UNSET).m_BodyOrientation = (AnimatedObjectView.BodyOrientation)l_ObjectPoseValue;
                                        }
                                        else
                                        {
                                            objLocation.x = BoardManager.m_ColliderX + (l_PlayerXValue * BoardManager.m_ColliderWidth);
                                            objLocation.y = BoardManager.m_ColliderY - (l_PlayerYValue * BoardManager.m_ColliderHeight);
                                            objLocation.z = ObjectModel.DefaultZForType(OBJECT_TYPE.PLAYER);

                                            l_CurrentBoardView.m_TrainningItems.m_ObjectList[l_IndexValue].AddFrameFromFile(objLocation, l_PlayerAngleValue, inField, inkStroke, l_CurrentBoardView, itemFlying, AnimatedObjectView.BodyOrientation.Front, AnimationAction.ACTION_TYPE.UNSET, false, AnimationAction.ACTION_TYPE.UNSET).m_BodyOrientation = (AnimatedObjectView.BodyOrientation)l_ObjectPoseValue;
                                        }

                                    }


                                    if (l_ReadResult)
                                    {
                                        l_ReadResult = ReadNextNode(a_XMLReader);
                                    }
                                }
                                else
                                {
                                    // Check next node
                                    if (a_XMLReader.Name != FileManagerSettings.ITEMS_VIEW_TAG)
                                    {
                                        // A foreign node after some object views fails the board;
                                        // an items end tag is stepped over.
                                        if (objectviewCount > 0)
                                        {
                                            l_ReadResult = false;
                                        }
                                        break;
                                    }

                                    //We end here.
                                    if (a_XMLReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        l_ReadResult = ReadNextNode(a_XMLReader);
                                    }
                                    break;
                                }

                            }

                        }
                    }
                    else if (a_XMLReader.Name != FileManagerSettings.ANIMATED_FRAME_TAG)
                    {
                        // Not a valid file
                        break;
                    }
                    else
                    {
                        // A frame end tag is stepped over to reach the next frame.
                        l_ReadResult = ReadNextNode(a_XMLReader);
                    }

                }//while(l_ReadResult)

                // Move to next node
                if (l_ReadResult)
                {
                    // The frame count is the number of frame tags read. Associations are rebuilt
                    // once every frame's strokes are in the overlay, and a failure there is only
                    // logged.
                    l_CurrentBoardView.SetNumberOfFramesFromFile(l_FrameIndex);

                    try
                    {
                        RestoreAssociations(l_CurrentBoardView);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                    if (!toList)
                    {
                        BoardManager.AddAnimationBoardView(l_CurrentBoardView);
                    }
                    else
                    {
                        a_BoardList.Add(l_CurrentBoardView);
                    }
                }
            }
            else if (a_XMLReader.Name != FileManagerSettings.ANIMATED_BOARDVIEW_TAG)
            {
                // Any node other than an animated board view stops the loop with the reader left
                // on it.
                break;
            }
            else
            {
                // An animated board view end tag is stepped over to reach the next board.
                l_ReadResult = ReadNextNode(a_XMLReader);
            }
        }//while

        return l_ReadResult;
    }//ReadAnimatedBoardListData

    /// <summary>
    /// Relinks strokes after ink is loaded, in two parts. Arrow lines and arrow points store an old
    /// stroke id in their link property, and each is replaced by the current id of the stroke
    /// carrying that old id. Dashed strokes are grouped by their link-to-reference value; each
    /// group's reference stroke is moved to the end, every stroke in the group is pointed at it,
    /// and the group is stored in m_DashStrokesHastable under the reference's id. Every failure is
    /// swallowed and leaves that stroke as loaded.
    /// </summary>
    public static void RestoreAssociations(BoardView l_BoardView)
    {
        // Working collections for this call only. The board's dash table is cleared before
        // filling, so groups from earlier calls are dropped.
        List<TaldeLin.Prancheta.TPInk.Stroke> dashLinkedStrokes = new List<TaldeLin.Prancheta.TPInk.Stroke>();
        Hashtable tempDashHashtable = new Hashtable();
        Hashtable oldStrokeIds = new Hashtable();
        List<TaldeLin.Prancheta.TPInk.Stroke> arrowLines = new List<TaldeLin.Prancheta.TPInk.Stroke>();
        List<TaldeLin.Prancheta.TPInk.Stroke> arrowPoints = new List<TaldeLin.Prancheta.TPInk.Stroke>();

        //Clear previously loaded dash strokes
        l_BoardView.m_DashStrokesHastable.Clear();

        //First find and identify arrow relationships by matching ids
        foreach (var stroke in l_BoardView.m_InkOverlay.Ink.Strokes)
        {
            // One stroke can carry several of these properties; each match puts it in the matching
            // list.
            if (stroke.ExtendedProperties.Count > 0)
            {
                foreach (var extProp in stroke.ExtendedProperties)
                {    
                    if (extProp.Id == TaldeLin.Prancheta.TPInk.InkDefines.ARROW_LINE_GUID)
                    {
                        arrowLines.Add(stroke);
                    }
                    else if (extProp.Id == TaldeLin.Prancheta.TPInk.InkDefines.ARROW_POINT_GUID)
                    {
                        arrowPoints.Add(stroke);
                    }
                    else if (extProp.Id == TaldeLin.Prancheta.TPInk.InkDefines.ARROW_OLD_STROKEID)
                    {

                        try
                        {
                            // Maps the old id to the stroke's current id. A repeated old id makes
                            // Add throw, so the first stroke with that id wins.
                            oldStrokeIds.Add(extProp.Data, stroke.Id);
                        }
                        catch
                        {
                            
                        }
                    }
                }
            }
        }

        foreach (var line in arrowLines)
        {
            var beginId = line.ExtendedProperties[TaldeLin.Prancheta.TPInk.InkDefines.ARROW_LINE_GUID].Data;

            try
            {
                // A line whose old id has no entry gets null from the Hashtable, the int cast
                // throws, and the line keeps its stored value. On success its own old-id property
                // is removed.
                int beginRealId = (int)oldStrokeIds[beginId];
                line.ExtendedProperties[TaldeLin.Prancheta.TPInk.InkDefines.ARROW_LINE_GUID].Data = beginRealId;
                try
                {
                    line.ExtendedProperties.Remove(TaldeLin.Prancheta.TPInk.InkDefines.ARROW_OLD_STROKEID);
                }
                catch (Exception)
                {

                }
                
            }
            catch (Exception)
            {
            }
        }

        foreach (var point in arrowPoints)
        {
            var pointId = point.ExtendedProperties[TaldeLin.Prancheta.TPInk.InkDefines.ARROW_POINT_GUID].Data;
            try
            {
                // Arrow points are relinked the same way as lines.
                int pointRealId = (int)oldStrokeIds[pointId];
                point.ExtendedProperties[TaldeLin.Prancheta.TPInk.InkDefines.ARROW_POINT_GUID].Data = pointRealId;
                try
                {
                    point.ExtendedProperties.Remove(TaldeLin.Prancheta.TPInk.InkDefines.ARROW_OLD_STROKEID);
                }
                catch
                {

                }
            }
            catch
            {

            }
        }

        arrowLines.Clear();
        arrowPoints.Clear();
        oldStrokeIds.Clear();
        arrowLines = null;
        arrowPoints = null;
        oldStrokeIds = null;

        foreach (var stroke in l_BoardView.m_InkOverlay.Ink.Strokes)
        {
            try
            {
               
                // Only strokes with the linked-list property are grouped. Such a stroke joins the
                // linked list, and if it also has the reference property it starts a group keyed
                // by its link-to-reference value. A second reference with the same key makes Add
                // throw and is left out.
                if (stroke.ExtendedProperties.DoesPropertyExist(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_DASHED_LINKEDLIST))
                {
                    foreach (var extProp in stroke.ExtendedProperties)
                    {
                        if (extProp.Id == TaldeLin.Prancheta.TPInk.InkDefines.STROKE_DASHED_LINKEDLIST)
                        {
                            dashLinkedStrokes.Add(stroke);
                        }
                        else if (extProp.Id == TaldeLin.Prancheta.TPInk.InkDefines.STROKE_DASHED_REFERENCE)
                        {
                            List<TaldeLin.Prancheta.TPInk.Stroke> tempList = new List<TaldeLin.Prancheta.TPInk.Stroke>();
                            tempList.Add(stroke);
                            tempDashHashtable.Add(stroke.ExtendedProperties[TaldeLin.Prancheta.TPInk.InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data, tempList);
                        }
                    }
                }
            }
            catch
            {
                
            }
        }

        foreach (var stroke in dashLinkedStrokes)
        {
            try
            {
                // Each linked stroke is added to the group of its link-to-reference key, and a key
                // with no group fails quietly. A reference stroke also has the linked-list
                // property, so it is added to its own group a second time.
                int index = stroke.ExtendedProperties[TaldeLin.Prancheta.TPInk.InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data;
                ((List<TaldeLin.Prancheta.TPInk.Stroke>)tempDashHashtable[index]).Add(stroke);
            }
            catch (Exception)
            {
            }
        }

        //Then set their new strokeIds and re-set strokes:
        foreach (int key in tempDashHashtable.Keys)
        {
            try
            {
                List<TaldeLin.Prancheta.TPInk.Stroke> lstStroke = (List<TaldeLin.Prancheta.TPInk.Stroke>)tempDashHashtable[key];
            
                // The first entry is the reference stroke. All its copies are removed and it is
                // appended once, so it ends the list; for example [R, A, R, B] becomes [A, B, R].
                // Then every stroke, the reference included, links to the reference's current id.
                TaldeLin.Prancheta.TPInk.Stroke s = lstStroke[0];
                while (lstStroke.IndexOf(s) != -1)
                {
                    lstStroke.Remove(s);
                }
                lstStroke.Add(s);

                foreach (TaldeLin.Prancheta.TPInk.Stroke aux in lstStroke)
                {
                    aux.ExtendedProperties[TaldeLin.Prancheta.TPInk.InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data = s.Id; //Reassign linkToReference data from strokeID of previously linked dash frames to this stroke id.
                }
            
                //Set reference data to last dash stroke of a sequence:
                s.ExtendedProperties.Add(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_DASHED_REFERENCE, 1);
                s.ExtendedProperties.Add(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_DASHED_LINKTOREFERENCE, s.Id);
                // The table maps the reference stroke's id to the ordered group, with the
                // reference as its last entry.
                l_BoardView.m_DashStrokesHastable.Add(s.Id, lstStroke); //Mark last stroke of a linked dash frame;
            }
            catch
            {
            }
        }
        
        dashLinkedStrokes.Clear();
        dashLinkedStrokes = null;
    }


    /// <summary>
    /// Compares the first characters of the file with this exact XML declaration: utf-8 in
    /// lowercase, double quotes, single spaces. A match means plain XML; anything else, including a
    /// shorter file or different quoting, is treated as encrypted. StreamReader skips a byte order
    /// mark it recognises, so a UTF-8 file with one still matches. Returns false only when the file
    /// cannot be opened or read.
    /// </summary>
    public static bool IsCrypto(string a_Path, ref bool isCrypto)
    {
        string l_XmlString = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
        char[] l_XmlBuffer;
        TextReader l_Reader;
        bool l_OpenFile = true;
        try
        {
            l_Reader = new StreamReader(a_Path);
        }
        catch (Exception e)
        {
            LogUtils.Log("Invalid file isCrypto: " + e.Message);
            return false;
        }
        try
        {
            // One Read call fills at most the declaration's length; in a shorter file the
            // remaining characters stay zero and the comparison fails.
            l_XmlBuffer = new char[l_XmlString.Length];
            l_Reader.Read(l_XmlBuffer, 0, l_XmlString.Length);
            if (new string(l_XmlBuffer).Equals(l_XmlString, StringComparison.InvariantCulture))
            {
                isCrypto = false;
            }
            else
            {
                isCrypto = true;
            }
        }
        catch (Exception)
        {
            l_OpenFile = false;
        }

        if (l_Reader != null)
        {
            l_Reader.Close();
        }

        return l_OpenFile;
    }

    /// <summary>
    /// Moves the reader through connector elements without storing anything; connector data for
    /// boards is taken from board attributes. A connectors start tag is stepped into, and the walk
    /// ends if that step lands on any end tag. A connectors end tag is stepped over. Any other node
    /// ends the walk with the reader left on it.
    /// </summary>
    private static bool ReadConnectorsListData(XmlTextReader a_XMLReader, bool a_ReadNextNode)
    {
        bool l_ReadResult = true;

        if (a_ReadNextNode)
        {
            l_ReadResult = ReadNextNode(a_XMLReader);
        }

        while (l_ReadResult)
        {
            if (a_XMLReader.Name == FileManagerSettings.CONNECTORS_TAG && a_XMLReader.NodeType == XmlNodeType.Element)
            {

                l_ReadResult = ReadNextNode(a_XMLReader);
                if (a_XMLReader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }

            }
            else if (a_XMLReader.Name == FileManagerSettings.CONNECTORS_TAG)
            {
                l_ReadResult = ReadNextNode(a_XMLReader);
            }
            else
            {
                break;
            }
        }

        return l_ReadResult;
    }

    /// <summary>
    /// Moves one node in the XmlTextReader, skipping Whitespace and empty nodes.
    /// </summary>
    /// <returns>True if successful, false if not.</returns>
    public static bool ReadNextNode(XmlTextReader a_XMLReader)
    {
        try
        {
            a_XMLReader.Read();
            // WhitespaceHandling.None already hides whitespace nodes. The loop also steps off a
            // None node, and stops at EOF so it cannot spin there.
            while ((a_XMLReader.NodeType == XmlNodeType.Whitespace
              || a_XMLReader.NodeType == XmlNodeType.None) && !a_XMLReader.EOF)
            {
                a_XMLReader.Read();
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// bool.Parse accepts True or False in any case, with surrounding whitespace. Null or any other
    /// text gives false and returns false.
    /// </summary>
    public static bool ParseBool(string bValue, out bool value)
    {
        try
        {
            value = bool.Parse(bValue);
            return true;
        }
        catch (Exception)
        {
            value = false;
            return false;
        }
    }
    /// <summary>
    /// int.Parse uses the current culture. Null, empty, non-numeric or out-of-range text sets value
    /// to defaultValue, which is 0 unless given, and returns false; callers pass -1 where an unset
    /// value must differ from 0.
    /// </summary>
    public static bool ParseInt(string num, out int value, int defaultValue = 0)
    {
        try
        {
            value = int.Parse(num);
            return true;
        }
        catch (Exception)
        {
            value = defaultValue;
            return false;
        }
    }
    /// <summary>
    /// Parses with the invariant culture, so a dot is the decimal separator. A failure logs the
    /// text, sets the value to 0 and returns false; null fails too, so callers use it to make
    /// attributes required.
    /// </summary>
    public static bool ParseFloat(string num, out float value)
    {
        try
        {
            value = float.Parse(num, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            return true;
        }
        catch
        {
            value = 0;
            Debug.Log("float parse of " + num + "failed");
            return false;
        }
    }

    /// <summary>
    /// Format "guid:r,g,b,a:visible[:duration]". Colour parses with the invariant culture, as
    /// Trails writes it; duration parses with the current culture, unlike ParseFloat.
    /// </summary>
    public static bool ParseTrail(string trailString, out TrailView trailView)
    {
        string[] trailData = trailString.Split(':');
        trailView = new TrailView();
        try
        {
            Guid guid = new Guid(trailData[0]);

            trailView.AddObject(guid);
            string[] rgba = trailData[1].Split(',');
            float r = float.Parse(rgba[0], CultureInfo.InvariantCulture);
            float g = float.Parse(rgba[1], CultureInfo.InvariantCulture);
            float b = float.Parse(rgba[2], CultureInfo.InvariantCulture);
            float a = float.Parse(rgba[3], CultureInfo.InvariantCulture);
            trailView.color = new Color(r, g, b, a);
            trailView.isVisible = bool.Parse(trailData[2]);
            if (trailData.Length > 3)
            {
                trailView.duration = float.Parse(trailData[3]);
            }

            return true;
        }
        catch { return false; }


    }

    /// <summary>
    /// Format guid:r,g,b:visible[:start/end], with alpha fixed at 0.15. Example:
    /// guid:0,0,1:False:2/6 gives a hidden blue godfinger from index 2 to 6. A bad start/end part
    /// is ignored and keeps a start index already set, while other bad parts return false.
    /// </summary>
    public static bool ParseGodfinger(string godfingerString, out GodfingerView godfingerView)
    {
        string[] godfingerData = godfingerString.Split(':');
        godfingerView = new GodfingerView();
        try
        {
            Guid guid = new Guid(godfingerData[0]);
            godfingerView.playerGuid = guid;
            string[] rgba = godfingerData[1].Split(',');
            float r = float.Parse(rgba[0], CultureInfo.InvariantCulture);
            float g = float.Parse(rgba[1], CultureInfo.InvariantCulture);
            float b = float.Parse(rgba[2], CultureInfo.InvariantCulture);
            godfingerView.color = new Color(r, g, b, 0.15f);
            godfingerView.isVisible = bool.Parse(godfingerData[2]);
            if (godfingerData.Length > 3)
            {
                string[] startEnd = godfingerData[3].Split('/');
                try
                {
                    godfingerView.startIndex = int.Parse(startEnd[0]);
                    godfingerView.endIndex = int.Parse(startEnd[1]);
                }
                catch
                { }

            }
            return true;
        }
        catch { return false; }


    }

    /// <summary>
    /// Returns the first stroke decoded from the bytes, or null when there is none.
    /// StrokeListFromBytes adds every decoded stroke to the board's ink overlay, not only the
    /// first.
    /// </summary>
    public static TaldeLin.Prancheta.TPInk.Stroke StrokeFromBytes(byte[] b, BoardView a_BoardView)
    {
        TaldeLin.Prancheta.TPInk.Stroke s = null;
        List<TaldeLin.Prancheta.TPInk.Stroke> l = StrokeListFromBytes(b, a_BoardView);
        if (l != null)
        {
            if (l.Count > 0)
            {
                s = l[0];
            }
        }
        return s;
    }

    /// <summary>
    /// Loads the bytes as SolneVanInk, adds each stroke to the board's overlay ink and returns them
    /// in order. The temporary Ink's stroke list is cleared afterwards. Load errors propagate to
    /// the caller.
    /// </summary>
    public static List<TaldeLin.Prancheta.TPInk.Stroke> StrokeListFromBytes(byte[] b, BoardView a_BoardView)
    {
        List<TaldeLin.Prancheta.TPInk.Stroke> arrowPoints = new List<TaldeLin.Prancheta.TPInk.Stroke>();
        TaldeLin.Prancheta.TPInk.Ink inkObj = TaldeLin.Prancheta.TPInk.Ink.Load(b, TaldeLin.Prancheta.TPInk.PersistenceFormat.SolneVanInk, default(TaldeLin.Prancheta.TPInk.Point));

        foreach (var stroke in inkObj.Strokes)
        {
            arrowPoints.Add(stroke);
            a_BoardView.m_InkOverlay.Ink.AddStroke(stroke);
        }
        inkObj.Strokes.Clear();
        inkObj = null;
        return arrowPoints;
    }

    /// <summary>
    /// Reads the notes attributes of the current notes element into the board. The notes ink is
    /// loaded only when the ink length attribute parses to more than 0; MSINK and TPINK_COMPRESSED
    /// bytes are consumed but an empty Ink is stored, and any ink error is swallowed. CR LF line
    /// breaks in each text become Environment.NewLine. The result is true on every path, since a
    /// length that does not parse is reset to true below.
    /// </summary>
    public static bool ReadNotesCommentsAndInk(XmlTextReader a_XMLReader, BoardView a_BoardView)
    {
        string l_BoardComments = null, l_PlayersDescriptionNotes, l_NotesSpace, l_NotesIntensity, l_NotesTime, l_NotesRest, FC1, FC2, FC3, FC4, l_NotesRepetition;
        bool l_ReadResult = true;

        int inkLength = 0;
        int inkFormatInt = -1;
        FileManagerSettings.InkFormatVersion inkFormat = FileManagerSettings.InkFormatVersion.MSINK;

        string inkFormatStr = a_XMLReader.GetAttribute(FileManagerSettings.INK_ATTR_FORMAT);
        l_BoardComments = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_COMMENTS_TAG);
        l_PlayersDescriptionNotes = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NOTES_PLAYERS);
        l_NotesSpace = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NOTES_SPACE);
        l_NotesIntensity = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NOTES_INTENSITY);
        l_NotesTime = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NOTES_TIME);
        l_NotesRest = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NOTES_REST);
        l_NotesRepetition = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_VIEW_NOTES_REPETITIONS);
        string previousInk = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_INKLENGTH_TAG);
        FC1 = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_FC1);
        FC2 = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_FC2);
        FC3 = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_FC3);
        FC4 = a_XMLReader.GetAttribute(FileManagerSettings.BOARD_NOTES_FC4);
        if (previousInk != null)
        {
            l_ReadResult = ParseInt(previousInk, out inkLength);
            try
            {
                ParseInt(inkFormatStr, out inkFormatInt);
                if (inkFormatInt != -1)
                {
                    inkFormat = (FileManagerSettings.InkFormatVersion)inkFormatInt;
                }
            }
            catch { }
            if (l_ReadResult && inkLength > 0)
            {
                try
                {
                    TaldeLin.Prancheta.TPInk.Ink inkObj = new TaldeLin.Prancheta.TPInk.Ink();
                    // Reading the base64 text consumes the element's content, whatever the format.
                    byte[] l_Ink = ReadBase64Value(a_XMLReader);

                    switch (inkFormat)
                    {
                        case FileManagerSettings.InkFormatVersion.MSINK:
                            break;
                        case FileManagerSettings.InkFormatVersion.TPINK_COMPRESSED:
                            break;
                        default:
                            inkObj = TaldeLin.Prancheta.TPInk.Ink.Load(l_Ink, TaldeLin.Prancheta.TPInk.PersistenceFormat.SolneVanInk, default(TaldeLin.Prancheta.TPInk.Point));
                            break;
                    }

                    // On an exception the board keeps its previous notes ink.
                    a_BoardView.m_NotesInk = inkObj;
                }
                catch { }
            }
            else
            {
                // Dont fail because of this...
                l_ReadResult = true;
            }
        }

        if (l_BoardComments != null)
        {
            l_BoardComments = l_BoardComments.Replace("\r\n", Environment.NewLine);
        }
        // Every text field is overwritten, with null when its attribute is missing; empty values
        // are stored as they are.
        a_BoardView.m_BoardComments = l_BoardComments;

        if (!string.IsNullOrEmpty(l_PlayersDescriptionNotes))
        {
            l_PlayersDescriptionNotes = l_PlayersDescriptionNotes.Replace("\r\n", Environment.NewLine);
        }
        a_BoardView.m_NotesPlayers = l_PlayersDescriptionNotes;

        if (!string.IsNullOrEmpty(FC1)) { FC1 = FC1.Replace("\r\n", Environment.NewLine); }
        a_BoardView.m_FC1 = FC1;

        if (!string.IsNullOrEmpty(FC2)) { FC2 = FC2.Replace("\r\n", Environment.NewLine); }
        a_BoardView.m_FC2 = FC2;

        if (!string.IsNullOrEmpty(FC3)) { FC3 = FC3.Replace("\r\n", Environment.NewLine); }
        a_BoardView.m_FC3 = FC3;

        if (!string.IsNullOrEmpty(FC4)) { FC4 = FC4.Replace("\r\n", Environment.NewLine); }
        a_BoardView.m_FC4 = FC4;

        if (!string.IsNullOrEmpty(l_NotesSpace))
        {
            l_NotesSpace = l_NotesSpace.Replace("\r\n", Environment.NewLine);
        }
        a_BoardView.m_NotesSpace = l_NotesSpace;

        if (!string.IsNullOrEmpty(l_NotesIntensity))
        {
            l_NotesIntensity = l_NotesIntensity.Replace("\r\n", Environment.NewLine);
        }
        a_BoardView.m_NotesIntensity = l_NotesIntensity;

        if (!string.IsNullOrEmpty(l_NotesTime))
        {
            l_NotesTime = l_NotesTime.Replace("\r\n", Environment.NewLine);
        }
        a_BoardView.m_NotesTime = l_NotesTime;

        if (!string.IsNullOrEmpty(l_NotesRest))
        {
            l_NotesRest = l_NotesRest.Replace("\r\n", Environment.NewLine);
        }
        a_BoardView.m_NotesRest = l_NotesRest;

        if (!string.IsNullOrEmpty(l_NotesRepetition))
        {
            l_NotesRepetition = l_NotesRepetition.Replace("\r\n", Environment.NewLine);
        }
        a_BoardView.m_NotesRepetition = l_NotesRepetition;

        return l_ReadResult;
    }

    /// <summary>
    /// Reads a xmlTextReader base64 element and returns the bytearray.
    /// If the element can't be read or decoded, null is returned.
    /// </summary>
    /// <param name="a_Xml">the xmlTextReader</param>
    /// <returns>Element Values</returns>
    public static byte[] ReadBase64Value(XmlTextReader a_Xml)
    {
        try
        {
            return Convert.FromBase64String(a_Xml.ReadString());

        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Format x/y/z with invariant-culture floats, for example 1.5/0/-2. A part that does not parse
    /// becomes 0; null or fewer than three parts returns null.
    /// </summary>
    public static Vector3? ReadVector3(string value)
    {
        Vector3? vec = null;
        try
        {
            if (value != null)
            {
                string[] floats = value.Split('/');
                float panX;
                ParseFloat(floats[0], out panX);
                float panY;
                ParseFloat(floats[1], out panY);
                float panZ;
                ParseFloat(floats[2], out panZ);
                vec = new Vector3(panX, panY, panZ);
            }
        }
        catch { }
        return vec;
    }

    /// <summary>
    /// Reads the attribute as r/g/b in 0 to 255, for example 255/128/0 gives (1, 0.502, 0, 1), with
    /// alpha always 1. A part that does not parse becomes 0; a missing attribute or fewer than
    /// three parts gives null.
    /// </summary>
    public static Color? ReadColorAttribute(XmlTextReader a_Xml, string attribute)
    {
        Color? color = null;
        try
        {
            string colStr = a_Xml.GetAttribute(attribute);
            if (colStr != null)
            {
                string[] l_RGB = colStr.Split(new char[] { '/' });
                float r, g, b;
                ParseInt(l_RGB[0], out int value);
                r = value / 255f;
                ParseInt(l_RGB[1], out value);
                g = value / 255f;
                ParseInt(l_RGB[2], out value);
                b = value / 255f;
                color = new Color(r, g, b, 1.0f);
            }
        }
        catch { }
        return color;
    }
}
