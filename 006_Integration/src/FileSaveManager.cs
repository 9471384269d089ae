/*
 * Serializes the whole board project, meaning the two team models, every static board view and
 * every animated board with its frames, into one XML document. That document is written to disk
 * either through a Rijndael CryptoStream or, when encryption is off, straight to the file.
 * SaveBoards is the only method here that opens a file. It chains the private writers in a fixed
 * order (header, models, board list, animated board list, closing tag), and all of them append to
 * the same XmlTextWriter. Once a step returns false, none of the later steps run. The writers take
 * their data from static state on BoardManager and FileManagerSettings rather than from
 * parameters. Positions are stored relative to the collider rectangle, colors as 0–255 integers,
 * and ink as base64 blobs from the TPInk Ink.Save call. Each element gets all of its attributes
 * before any child content, because XmlTextWriter rejects an attribute once content has started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Color = UnityEngine.Color;
using TaldeLin.Prancheta.TPInk;
using System.Globalization;
using System.Text;
using Firebase.Crashlytics;

/// <summary>
/// Static-only writer. Every helper takes the writer that is already open and writes its part at
/// the writer's current position. Each helper shown returns true or nothing, so a false result in
/// SaveBoards comes only from a failed open or from a step that threw.
/// </summary>
public class FileSaveManager{
    /// <summary>
    /// SaveBoards overwrites this with "1.1p" at the start of every call, and WriteBoardHeader
    /// emits it as the version attribute. Any value assigned elsewhere is therefore replaced before
    /// it reaches a file.
    /// </summary>
    public static string TP_Version;
    /// <summary>
    /// Lazily built PNG bytes of an all-black logo of the default logo size. The first team written
    /// with no logo data builds it, and it is reused for the rest of the process. Null means it has
    /// not been built yet.
    /// </summary>
    public static byte[] m_EmptyImage = null;

    /// <summary>
    /// Written as an integer into every ink format attribute. It is TPINK and no code here
    /// reassigns it, so the PXI check in WriteNotesCommentsAndInk always lets Save run.
    /// </summary>
    private static FileManagerSettings.InkFormatVersion TP_InkFormatVersion =
        FileManagerSettings.InkFormatVersion.TPINK;
    /// <summary>
    /// Returns true only if the stream and writer were created and every write step finished
    /// without throwing. Opening, writing and closing each have their own try block. A failure
    /// while writing still reaches the close phase, so the file handle is released. currentStep
    /// records which write step was running so the failure log can name it.
    /// </summary>
    public static bool SaveBoards(string a_FullPathWithExt){
        TP_Version = "1.1p";
        bool result = true;
        System.Xml.XmlTextWriter writer;
        System.IO.FileStream fileStream = null;
        System.Security.Cryptography.CryptoStream cryptoStream = null;

        int currentStep = 0;

        // These are static fields on the ink Point type, derived from half the collider delta size
        // over the current collider size. For example, a delta of 20 and a width of 800 give 20 /
        // 2 / 800 = 0.0125. They are set before any Ink.Save call in this save, so every stroke
        // serialized below sees values that match the current board dimensions.
        TaldeLin.Prancheta.TPInk.Point.V1x = FileManagerSettings.DELTA_COLLIDER_SIZE_X / 2f / BoardManager.m_ColliderWidth;
        TaldeLin.Prancheta.TPInk.Point.V1y = FileManagerSettings.DELTA_COLLIDER_SIZE_Y / 2f / BoardManager.m_ColliderHeight;

        try{
            // FileMode.Create truncates an existing file immediately, so the previous contents are
            // gone even if a later step fails and false is returned.
            fileStream = new System.IO.FileStream(a_FullPathWithExt, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            if (FileManagerSettings.m_Encrypt)
            {
                // PKCS7 padding fills the last partial block so a plaintext of any byte length can
                // be encrypted. That padded final block is only produced when FlushFinalBlock runs
                // in the close phase. The key and IV come from FileManagerSettings.
                System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();
                rijndael.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                cryptoStream = new System.Security.Cryptography.CryptoStream(fileStream, rijndael.CreateEncryptor(FileManagerSettings.Key,FileManagerSettings.IV), System.Security.Cryptography.CryptoStreamMode.Write);
                // The XML writer sits on top of the CryptoStream, so everything it emits is
                // encrypted before it reaches the FileStream. In this branch the file never holds
                // plain XML.
                writer = new System.Xml.XmlTextWriter(cryptoStream, System.Text.Encoding.UTF8);

            } else //NO ENCRYPTION. ONLY FOR DEBUG PORPOUSES
            {
                writer = new System.Xml.XmlTextWriter(fileStream, System.Text.Encoding.UTF8);
            }


        }
        catch (Exception e){
            // With writer null and result false, every write step below is skipped and the close
            // phase does not call writer.Close. Any stream opened before the failure is still
            // closed there.
            writer = null;
            result = false;
            // The Crashlytics call has its own try so a failure inside error reporting cannot
            // escape this catch block and replace the original error. isReady prevents calls
            // before Crashlytics has been initialized.
            try
            {
                if (CrashlyticsInit.isReady)
                {
                    Crashlytics.LogException(e);
                }

            }
            catch (Exception)
            {
            }
            LogUtils.Log("Failed to create Encryptor and XML: " + e.Message + "\n" + e.StackTrace, false);
        }
        
        try {
            // currentStep is assigned before each result check, so if a writer throws, the log
            // names the step that was running. For example, an exception inside WriteBoardList is
            // logged as "Step: 4". If a writer returns false, the later steps are skipped but
            // still advance currentStep.
            currentStep = 1;
            if (result)
                writer.WriteStartDocument();

            currentStep = 2;
            // The header must come first. It opens the root Board element and writes all of its
            // attributes, which is only possible before the Models child is started.
            // WriteBoardBottom at step 6 closes that root.
            if (result)
                result = WriteBoardHeader(writer, a_FullPathWithExt);

            currentStep = 3;
            // Models is written before the board lists. WriteModels takes the team models from
            // board view 0, which the list writers then skip.
            if (result)
                result = WriteModels(writer);

            currentStep = 4;
            if (result)
                result = WriteBoardList(writer);

            currentStep = 5;
            if (result)
                result = WriteAnimatedBoardList(writer);

            currentStep = 6;
            if (result)
                result = WriteBoardBottom(writer);

            currentStep = 7;
            if (result)
                writer.WriteEndDocument();

            // The close phase calls FlushFinalBlock before writer.Close. This Flush is therefore
            // what moves the writer's buffered tail into the CryptoStream before the last block is
            // padded and encrypted.
            if (result)
                writer.Flush();

        }
        catch (Exception e){
            // Any exception from a write step ends this phase. The partly written document is
            // still closed and finalized below, so the file can hold a truncated XML body.
            result = false;
            LogUtils.Log("Failed to write whole document - Step: " + currentStep + " - Error: " + e.Message + "\n" + e.StackTrace, false);
            try
            {
                if (CrashlyticsInit.isReady)
                {
                    Crashlytics.Log("Failed to write whole document - Step: " + currentStep + " - Error: " + e.Message + "\n" + e.StackTrace);
                }
            }
            catch (Exception e2)
            {
            }
        }

        try{
            // Closing order matters. FlushFinalBlock first writes the padded last cipher block.
            // Then the writer is closed, and then the crypto and file streams, from outer to
            // inner.
            if (cryptoStream != null)
                cryptoStream.FlushFinalBlock();
            if (writer != null)
                writer.Close();
            if (cryptoStream != null)
                cryptoStream.Close();
            if (fileStream != null)
                fileStream.Close();
        }
        catch (System.Security.Cryptography.CryptographicException e){
            try
            {
                if (CrashlyticsInit.isReady)
                {
                    Crashlytics.Log("Failed to close file: " + e.Message);
                }
            }
            catch (Exception ex)
            {
            }
            LogUtils.Log("Failed to close file: " + e.Message, false);

        }


        return result;
    }
    /// <summary>
    /// Opens the root Board element and writes all of its attributes. The element stays open while
    /// Models, BoardList and the animated list are written inside it, and WriteBoardBottom closes
    /// it. Always returns true.
    /// </summary>
    private static bool WriteBoardHeader(System.Xml.XmlTextWriter xmlTW, string a_Filename){
        xmlTW.WriteStartElement("Board");
        xmlTW.WriteStartAttribute("filename");
        xmlTW.WriteString(a_Filename);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("random");
        // A new GUID is generated on every save, so two saves of identical boards still produce
        // different attribute values and, when encrypted, different ciphertext.
        xmlTW.WriteString(System.Guid.NewGuid().ToString());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("sport");
        // The sport enum is stored as its integer value, so reordering the enum changes what older
        // files load as.
        xmlTW.WriteValue((int)BoardManager.m_CurrentSport);
        xmlTW.WriteEndAttribute();
        // -1 is the no-id marker, and in that case the tpedia_id attribute is left out entirely.
        // The bundle attribute below is likewise omitted when its value is null.
        if (BoardManager.m_CurrentProjectTPediaId != -1)
        {
            xmlTW.WriteStartAttribute("tpedia_id");
            xmlTW.WriteValue(BoardManager.m_CurrentProjectTPediaId);
            xmlTW.WriteEndAttribute();

        }
        if (BoardManager.m_CurrentProjectTPediaBundleId != null)
        {
            xmlTW.WriteStartAttribute("tpedia_bundle");
            xmlTW.WriteValue(BoardManager.m_CurrentProjectTPediaBundleId);
            xmlTW.WriteEndAttribute();

        }
        xmlTW.WriteStartAttribute("version");
        xmlTW.WriteValue(TP_Version);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("modernVersion");
        xmlTW.WriteValue(Application.version);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_LAST_OPENED_BOARD_TYPE);
        // Stored as a bool: true when the view open at save time is an AnimatedBoardView.
        xmlTW.WriteValue(BoardManager.m_CurrentBoardView is AnimatedBoardView);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_LAST_OPENED_BOARD_INDEX);
        int boardIndex = 0;
        // The index comes from the list that matches that view type. If an animated board is
        // current with m_CurrentAnimationBoardIndex 3, the attributes are true and 3. Otherwise
        // m_CurrentBoardIndex is used.
        if(BoardManager.m_CurrentBoardView is AnimatedBoardView)
            boardIndex = BoardManager.m_CurrentAnimationBoardIndex;
        else
            boardIndex = BoardManager.m_CurrentBoardIndex;
        xmlTW.WriteValue(boardIndex);
        xmlTW.WriteEndAttribute();
        return true;
    }
    /// <summary>
    /// Closes the Board root opened by WriteBoardHeader. It must be the last writer before
    /// WriteEndDocument, or later content would fall outside the root element.
    /// </summary>
    private static bool WriteBoardBottom(System.Xml.XmlTextWriter xmlTW){
        xmlTW.WriteEndElement();
        return true;
    }
    /// <summary>
    /// Both Team elements come from the first board view, and team 1 is written first. The second
    /// team is written only if the first returned true. WriteTeamModel always returns true, so in
    /// practice both are written unless one throws.
    /// </summary>
    private static bool WriteModels(System.Xml.XmlTextWriter xmlTW){
        bool result = true;
        xmlTW.WriteStartElement("Models");
        result = WriteTeamModel(xmlTW, BoardManager.m_BoardViewList[0].m_TeamView1.m_TeamModel, true);
        if (result)
        {
            result = WriteTeamModel(xmlTW, BoardManager.m_BoardViewList[0].m_TeamView2.m_TeamModel, false);
        }
        xmlTW.WriteEndElement();
        return result;
    }

    /// <summary>
    /// Writes one Team element. All Team attributes come first, including the three from
    /// WriteTeamModel3dColor, because XmlTextWriter rejects attributes once the first Color child
    /// has started. The children then follow in a fixed order: three Color, optional three GKColor,
    /// TeamLogo, Players, the order element and the sorting element.
    /// </summary>
    public static bool WriteTeamModel(System.Xml.XmlTextWriter xmlTW, TeamModel a_TeamModel, bool a_FirstTeam) {
        xmlTW.WriteStartElement("Team");
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_GUID);
        // The GUID is written as text, and the reader must parse it back from that form.
        xmlTW.WriteValue(a_TeamModel.m_TeamGuid.ToString());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_LAST_MODIFIED);
        xmlTW.WriteValue(a_TeamModel.m_LastModified);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("name");
        xmlTW.WriteValue(a_TeamModel.m_TeamName);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("stored_name");
        xmlTW.WriteValue(a_TeamModel.m_TeamStoredName);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("id");
        xmlTW.WriteValue(a_TeamModel.m_TeamId);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("striped");
        xmlTW.WriteValue((int)a_TeamModel.m_JerseyStyle);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_ATTR_GK_STYLE);
        xmlTW.WriteValue((int)a_TeamModel.m_GKJerseyStyle);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_ATTR_APPEARANCE);
        xmlTW.WriteValue((int)a_TeamModel.m_Appearance);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("logo");
        // This attribute is always the literal "none". Any actual logo image is written as base64
        // text in the TeamLogo child element further down.
        xmlTW.WriteValue("none");
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_3D_STYLE);
        xmlTW.WriteValue((int)a_TeamModel.m_3dJerseyStyle);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_3D_USE_2D_COLORS);
        // Bool.ToString writes "True" or "False" with a capital letter. The WriteValue(bool) calls
        // elsewhere write lowercase "true" or "false", so the two styles differ between
        // attributes.
        xmlTW.WriteValue(a_TeamModel.use2dColorsIn3d.ToString());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_3D_ANIMATE_GOALKEEPER);
        xmlTW.WriteValue(a_TeamModel.animateGoalkeeper.ToString());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_PLAYER_3D_MODEL);
        xmlTW.WriteValue((int)a_TeamModel.m_3dModel);
        xmlTW.WriteEndAttribute();

        // This must stay ahead of the first Color element. It adds attributes to Team, and
        // attributes cannot be added after a child element is open.
        WriteTeamModel3dColor(xmlTW, a_TeamModel.m_3dColor1, a_TeamModel.m_3dColor2, a_TeamModel.m_3dColor3);

        // Color elements carry no slot name, so only their order tells the reader which is which.
        // For DSTRIPED the order is Color3, Color2, Color1; every other style writes Color1,
        // Color2, Color3. Changing either order changes which stored color a reader puts into
        // which slot.
        if (a_TeamModel.m_JerseyStyle == TeamModel.JERSEY_STYLE.DSTRIPED)
        {
            WriteTeamModelColor(xmlTW, a_TeamModel.m_Color3);
            WriteTeamModelColor(xmlTW, a_TeamModel.m_Color2);
            WriteTeamModelColor(xmlTW, a_TeamModel.m_Color1);
        } else
        {
            WriteTeamModelColor(xmlTW, a_TeamModel.m_Color1);
            WriteTeamModelColor(xmlTW, a_TeamModel.m_Color2);
            WriteTeamModelColor(xmlTW, a_TeamModel.m_Color3);
        }

        // Goalkeeper colors are written under the GKColor element name and only when overwritten.
        // A team without overridden goalkeeper colors has no GKColor elements at all.
        if (a_TeamModel.m_GKColorsOverwritten)
        {
            WriteTeamModelColor(xmlTW, a_TeamModel.m_GKColor1, "GKColor");
            WriteTeamModelColor(xmlTW, a_TeamModel.m_GKColor2, "GKColor");
            WriteTeamModelColor(xmlTW, a_TeamModel.m_GKColor3, "GKColor");
        }

        // Exceptions from WriteTeamLogo are caught on both branches, so a logo problem does not
        // abort the team. Players and the sort elements are still written after it.
        if (a_FirstTeam)
        {
            try
            {
                WriteTeamLogo(xmlTW, a_TeamModel);
            }
            catch (Exception e)
            {

            }
        } else
        {
            try
            {
                WriteTeamLogo(xmlTW, a_TeamModel);
            }
            catch (Exception e)
            {

            }
        }


        xmlTW.WriteStartElement("Players");
        // Each player adds a Player element and possibly a photo element after it, followed by a
        // CRLF whitespace node. WriteFullEndElement emits an explicit closing tag even when the
        // list is empty, instead of a self-closed Players element.
        foreach (PlayerModel am in a_TeamModel.m_PlayerModelList)
        {
            WritePlayerModel(xmlTW, am);
            xmlTW.WriteWhitespace("\r\n");
        }
        xmlTW.WriteFullEndElement();

        xmlTW.WriteStartElement(FileManagerSettings.TEAM_MODEL_ORDER_TAG);
        // The order string from TeamModelSort is stored as element text, not as an attribute.
        string stringOrder = TeamModelSort.GetStringOrder(a_TeamModel);
            xmlTW.WriteString(stringOrder);
        xmlTW.WriteEndElement();
        
        xmlTW.WriteStartElement(FileManagerSettings.TEAM_MODEL_SORTING);
        // The sorting mode is stored as an enum integer in its own element.
        xmlTW.WriteValue((int)a_TeamModel.m_TeamSorting);
        xmlTW.WriteEndElement();
        // Closes the Team element that was opened at the top of this method.
        xmlTW.WriteEndElement();
        return true;
    }

    /// <summary>
    /// Channels in the 0–1 range are scaled by 255 and truncated, not rounded. For example, r = 0.5
    /// gives 127.5, which is stored as 127, and 1.0 gives 255. Alpha is not stored. The element
    /// name is "Color" unless overrideElementName is given.
    /// </summary>
    private static bool WriteTeamModelColor(System.Xml.XmlTextWriter xmlTW, Color a_Color, string overrideElementName = null)
    {

        xmlTW.WriteStartElement(overrideElementName != null ? overrideElementName : "Color");
        xmlTW.WriteStartAttribute("r");
        xmlTW.WriteValue((int)(a_Color.r * 255.0f));
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("g");
        xmlTW.WriteValue((int)(a_Color.g * 255.0f));
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("b");
        xmlTW.WriteValue((int)(a_Color.b * 255.0f));
        xmlTW.WriteEndAttribute();
        xmlTW.WriteEndElement();
        return true;
    }

    /// <summary>
    /// Adds three attributes to the element that is currently open, so it must be called before
    /// that element gets any child. Each value is "r/g/b" with truncated 0–255 integers; for
    /// example, (1, 0.5, 0) becomes "255/127/0".
    /// </summary>
    private static bool WriteTeamModel3dColor(System.Xml.XmlTextWriter xmlTW, Color color1, Color color2, Color color3)
    {
        string colorString = ((int)(color1.r * 255.0f)).ToString();
        colorString += "/" + ((int)(color1.g * 255.0f)).ToString();
        colorString += "/" + ((int)(color1.b * 255.0f)).ToString();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_3D_COLOR_1);
        xmlTW.WriteValue(colorString);
        xmlTW.WriteEndAttribute();

        colorString = ((int)(color2.r * 255.0f)).ToString();
        colorString += "/" + ((int)(color2.g * 255.0f)).ToString();
        colorString += "/" + ((int)(color2.b * 255.0f)).ToString();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_3D_COLOR_2);
        xmlTW.WriteValue(colorString);
        xmlTW.WriteEndAttribute();

        colorString = ((int)(color3.r * 255.0f)).ToString();
        colorString += "/" + ((int)(color3.g * 255.0f)).ToString();
        colorString += "/" + ((int)(color3.b * 255.0f)).ToString();
        xmlTW.WriteStartAttribute(FileManagerSettings.TEAM_MODEL_3D_COLOR_3);
        xmlTW.WriteValue(colorString);
        xmlTW.WriteEndAttribute();

        return true;
    }
    /// <summary>
    /// Adds one "r/g/b" attribute to the open element, in the same truncated format as the 3D team
    /// colors. Bibs, field backgrounds and custom item colors all use it.
    /// </summary>
    public static bool WriteColorAttribute(System.Xml.XmlTextWriter xmlTW, string attributeName, Color color)
    {
        string colorString = ((int)(color.r * 255.0f)).ToString();
        colorString += "/" + ((int)(color.g * 255.0f)).ToString();
        colorString += "/" + ((int)(color.b * 255.0f)).ToString();
        xmlTW.WriteStartAttribute(attributeName);
        xmlTW.WriteValue(colorString);
        xmlTW.WriteEndAttribute();

        return true;
    }
    /// <summary>
    /// Invariant culture keeps "." as the decimal mark whatever the device locale. For example,
    /// (1.5, 0, -2.25) becomes "1.5/0/-2.25". Under a comma-decimal locale, plain ToString would
    /// give "1,5" instead.
    /// </summary>
    public static bool WriteVector3(System.Xml.XmlTextWriter xmlTW, string attributeName, Vector3 vector)
    {
        string vectorString = vector.x.ToString(CultureInfo.InvariantCulture.NumberFormat);
        vectorString += "/" + vector.y.ToString(CultureInfo.InvariantCulture.NumberFormat);
        vectorString += "/" + vector.z.ToString(CultureInfo.InvariantCulture.NumberFormat);
        xmlTW.WriteStartAttribute(attributeName);
        xmlTW.WriteValue(vectorString);
        xmlTW.WriteEndAttribute();

        return true;
    }

    /// <summary>
    /// Writes the TeamLogo element with base64 PNG data as its text. The sources are tried in
    /// order: a live texture is re-encoded to PNG, otherwise stored logo bytes are written as they
    /// are, otherwise the cached black image is used. Any exception inside the inner try is
    /// swallowed and the element is still closed, possibly empty.
    /// </summary>
    private static bool WriteTeamLogo(System.Xml.XmlTextWriter xmlTW, TeamModel a_TeamModel)
    {

        xmlTW.WriteStartElement("TeamLogo");

        try
        {
            if (m_EmptyImage == null)
            {
                // Built only once. Every pixel is set to black, Apply commits the pixels, and the
                // texture is encoded to PNG and then destroyed, since only the bytes are kept in
                // m_EmptyImage.
                Texture2D tmpImg = new Texture2D(UIUtils.DEFAULT_LOGO_WIDTH, UIUtils.DEFAULT_LOGO_HEIGHT, TextureFormat.RGB24, false);
                for (int x = 0; x < tmpImg.width; ++x)
                {
                    for (int y = 0; y < tmpImg.height; ++y)
                    {
                        tmpImg.SetPixel(x, y, Color.black);
                    }
                }
                tmpImg.Apply();
                m_EmptyImage = tmpImg.EncodeToPNG();
                UnityEngine.Object.Destroy(tmpImg);
            }

            if (a_TeamModel.m_TeamLogoImage == null)
            {
                // Stored bytes are converted to base64 without re-encoding, so they keep whatever
                // image format they already have.
                if(a_TeamModel.m_TeamLogoImageBin != null)
                {
                    string str = System.Convert.ToBase64String(a_TeamModel.m_TeamLogoImageBin);
                    xmlTW.WriteValue(str);
                }
                else
                {
                    string str = System.Convert.ToBase64String(m_EmptyImage);
                    xmlTW.WriteValue(str);
                }
            }
            else
            {
                string str = System.Convert.ToBase64String(a_TeamModel.m_TeamLogoImage.EncodeToPNG());
                xmlTW.WriteValue(str);
            }
        }
        catch
        {
        }


        xmlTW.WriteEndElement();

        return true;
    }

  
    /// <summary>
    /// Writes one Player element with attributes only. The internal id attribute is left out when
    /// it is Guid.Empty.
    /// </summary>
    private static bool WritePlayerModel(System.Xml.XmlTextWriter xmlTW, PlayerModel model) {
        xmlTW.WriteStartElement("Player");
        xmlTW.WriteStartAttribute("id");
        xmlTW.WriteValue(model.m_Id);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_UNIQUE_ID);
        xmlTW.WriteValue(model.m_UniqueId.ToString());
        xmlTW.WriteEndAttribute();
        if(model.m_InternalPlayerId != Guid.Empty)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_INTERNAL_ID);
            xmlTW.WriteValue(model.m_InternalPlayerId.ToString());
            xmlTW.WriteEndAttribute();
        }
        xmlTW.WriteStartAttribute("name");
        xmlTW.WriteValue(model.m_Name);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("number");
        xmlTW.WriteValue(model.m_Number);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_STLINEUP);
        // The stlineup bool is derived from the lineup: it is false only for NONE. The numeric
        // lineup value is written next to it, so NONE produces false plus the integer value of
        // NONE.
        xmlTW.WriteValue(model.m_Lineup != PlayerModel.LineupEnum.NONE);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_LINEUP);
        xmlTW.WriteValue((int)model.m_Lineup);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute("position");
        xmlTW.WriteValue(model.m_Position);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_AGE);
        xmlTW.WriteValue(model.m_Age);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_SKINTONE);
        xmlTW.WriteValue(model.m_SkinTone);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_FC1);
        xmlTW.WriteValue(model.m_FC1);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_FC2);
        xmlTW.WriteValue(model.m_FC2);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_FC3);
        xmlTW.WriteValue(model.m_FC3);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_FC4);
        xmlTW.WriteValue(model.m_FC4);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_WEIGHT);
        xmlTW.WriteValue(model.m_Weight);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_HEIGHT);
        xmlTW.WriteValue(model.m_Height);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_ATTR_NOTES);
        xmlTW.WriteValue(model.m_Notes);
        xmlTW.WriteEndAttribute();

        // The bib is a nullable color, and its attribute is written only when the bib has a value.
        if (model.bib != null)
        {
            WriteColorAttribute(xmlTW, FileManagerSettings.PLAYER_MODEL_ATTR_BIB, model.bib.Value);
        }

        // Player is closed before the photo is written, so the photo element becomes a sibling
        // that follows its Player inside Players, not a child of it.
        xmlTW.WriteEndElement();

        WritePlayerPhoto(xmlTW, model);
        
        return true;
    }

    /// <summary>
    /// Writes nothing when all three photo sources are null. Otherwise the sources are tried in
    /// order: a base64 string that is already encoded is written as it is, then raw image bytes are
    /// converted, and only then is the photo texture encoded as JPEG at the configured quality.
    /// </summary>
    private static void WritePlayerPhoto(System.Xml.XmlTextWriter xmlTW, PlayerModel model )
    {

        if (model.m_Photo == null && model.m_PlayerImageBin == null && (model.m_PlayerImageBin64 == null))
        {
            return;
        }

        xmlTW.WriteStartElement(FileManagerSettings.PLAYERS_PIC_TAG);

        if (model.m_PlayerImageBin64 != null)
        {
            xmlTW.WriteValue(model.m_PlayerImageBin64);
        }
        else
        {
            string str = System.Convert.ToBase64String(model.m_PlayerImageBin == null ? model.m_Photo.EncodeToJPG(QualityDefines.PLAYER_PHOTO_JPEG_QUALITY) : model.m_PlayerImageBin);
            xmlTW.WriteValue(str);
        }


        xmlTW.WriteEndElement();

    }
    /// <summary>
    /// Starts at index 1, so board view 0, whose team models WriteModels already saved, is not
    /// written as a board. With a Count of 1 the BoardList element is empty.
    /// </summary>
    private static bool WriteBoardList(System.Xml.XmlTextWriter xmlTW)
    {
        xmlTW.WriteStartElement("BoardList");
        for (int i = 1; i < BoardManager.m_BoardViewList.Count; i++)
        {
            WriteBoardView(xmlTW, BoardManager.m_BoardViewList[i]);
        }
        xmlTW.WriteEndElement();
        return true;
    }

    /// <summary>
    /// All BoardView attributes must be written before WriteNotesCommentsAndInk, because that call
    /// opens the first child element and XmlTextWriter would reject a later attribute. The children
    /// follow in a fixed order: notes, team 1 TeamView, team 2 TeamView, items and texts, then Ink.
    /// </summary>
    private static bool WriteBoardView(System.Xml.XmlTextWriter xmlTW, BoardView a_BoardView)
    {
        xmlTW.WriteStartElement("BoardView");
        // The name attribute is omitted when the name is null, but an empty name is still written.
        if (a_BoardView.m_BoardName != null)
        {
            xmlTW.WriteStartAttribute("name");
            xmlTW.WriteValue(a_BoardView.m_BoardName);
            xmlTW.WriteEndAttribute();
        }

        xmlTW.WriteStartAttribute("camera");
        xmlTW.WriteValue(a_BoardView.m_Camera.cameraIndex);
        xmlTW.WriteEndAttribute();


        xmlTW.WriteStartAttribute("cameraPerspective");
        xmlTW.WriteValue(a_BoardView.m_Camera.perspective);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute("cameraReverse");
        xmlTW.WriteValue(a_BoardView.m_Camera.reverse);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_FIELD_TEXTURE);
        xmlTW.WriteValue((int)a_BoardView.m_FieldModel.currentTexture);
        xmlTW.WriteEndAttribute();

        // For photo fields, the photo bytes are written as base64 only when they exist. The
        // black-background flag and the background color are written whenever the texture is
        // PHOTO.
        if (a_BoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO)
        {
            byte[] photoBytes = a_BoardView.m_FieldModel.GetPhotoTextureBytes();
            if (photoBytes != null)
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE);
                string str = System.Convert.ToBase64String(photoBytes);
                xmlTW.WriteValue(str);
                xmlTW.WriteEndAttribute();
            }

            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE_BLACK_BG);
            xmlTW.WriteValue(a_BoardView.m_FieldModel.fieldPhotoBGIsBlack);
            xmlTW.WriteEndAttribute();

            WriteColorAttribute(xmlTW, FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE_BG_COLOR, a_BoardView.m_FieldModel.photoBGColor);
        }

        // This attribute is written only when the flag is set, so false never appears in the file.
        if(a_BoardView.m_FieldModel.isNewPhotoColider)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NEWFIELD);
            xmlTW.WriteValue(true);
            xmlTW.WriteEndAttribute();
        }

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE);
        xmlTW.WriteValue(a_BoardView.m_FieldModel.isBlackWhite);
        xmlTW.WriteEndAttribute();

        // The foreground and background colors are written only when black-and-white mode is on.
        if (a_BoardView.m_FieldModel.isBlackWhite)
        {
            WriteColorAttribute(xmlTW, FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_BACK, a_BoardView.m_FieldModel.backgroundColor);
            WriteColorAttribute(xmlTW, FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_FORE, a_BoardView.m_FieldModel.foregroundColor);
        }

        // The array is read at indices 0 to 3, so GetConnectorsStrings must return at least four
        // entries or this line throws and the save fails at step 4.
        string[] connectorsStrings = a_BoardView.m_Connectors.GetConnectorsStrings();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS);
        xmlTW.WriteString(connectorsStrings[0]);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_COLORS);
        xmlTW.WriteString(connectorsStrings[1]);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_VISIBILITY);
        xmlTW.WriteString(connectorsStrings[2]);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_START_END_FRAMES);
        xmlTW.WriteString(connectorsStrings[3]);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_TRAILS);
        xmlTW.WriteString(a_BoardView.m_Trails.GetTrailsString());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_GODFINGER);
        xmlTW.WriteString(a_BoardView.m_Godfingers.GetGodfingersString());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_VIDEOS);
        xmlTW.WriteString(a_BoardView.m_VideoList.Serialize());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_TAXONOMIES);
        // Active taxonomy indexes are joined into one attribute with ", " between them.
        xmlTW.WriteString(a_BoardView.m_ActiveTaxonomyIndexes.ConcatToString(", "));
        xmlTW.WriteEndAttribute();

        // The 3D camera values are written only when camera info exists, with invariant culture so
        // the decimal mark is always ".".
        if(a_BoardView.m_Board3DCameraInfo != null)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_3DDIST);
            xmlTW.WriteString(a_BoardView.m_Board3DCameraInfo.distance.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_3DPITCH);
            xmlTW.WriteString(a_BoardView.m_Board3DCameraInfo.pitch.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_3DYAW);
            xmlTW.WriteString(a_BoardView.m_Board3DCameraInfo.yaw.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();


            WriteVector3(xmlTW, FileManagerSettings.BOARD_VIEW_3DPAN, a_BoardView.m_Board3DCameraInfo.panOffset);
        }

        WriteNotesCommentsAndInk(xmlTW, a_BoardView);

        //Writes Team 1
        xmlTW.WriteStartElement("TeamView");
        // Neither TeamView element has an attribute naming its team, so only their order separates
        // team 1 from team 2. The loop index i is the player's position in the list and is passed
        // even for players that end up not written, so saved indices match list positions.
        for (int i = 0; i < a_BoardView.m_TeamView1.m_PlayerViewList.Count; i++)
        {
            WritePlayerView(xmlTW, a_BoardView.m_TeamView1.m_PlayerViewList[i], i, a_BoardView);
        }
        xmlTW.WriteEndElement();

        //Writes Team 2
        xmlTW.WriteStartElement("TeamView");
        for (int i = 0; i < a_BoardView.m_TeamView2.m_PlayerViewList.Count; i++)
        {
            WritePlayerView(xmlTW, a_BoardView.m_TeamView2.m_PlayerViewList[i], i, a_BoardView);

        }
        xmlTW.WriteEndElement();

        //Write Trainning Items
        xmlTW.WriteStartElement(FileManagerSettings.ITEMS_VIEW_TAG);
        // The items element holds both training items and text objects, with texts written after
        // items. WriteObjectView writes only the objects that are in the field.
        for (int i = 0; i < a_BoardView.m_TrainningItems.m_ObjectList.Count; i++)
        {
            WriteObjectView(xmlTW, a_BoardView.m_TrainningItems.m_ObjectList[i],a_BoardView);
        }


        for (int i = 0; i < a_BoardView.m_TextObjects.textList.Count; i++)
        {
            WriteObjectView(xmlTW, a_BoardView.m_TextObjects.textList[i], a_BoardView);
        }
        xmlTW.WriteEndElement();

        //Writes Ink
        WriteInk(xmlTW, a_BoardView);

        xmlTW.WriteEndElement();

        return true;
    }

    /// <summary>
    /// Writes a PlayerView element only for a player that is in the field or has badges. The
    /// PlayerView casts require every entry in a team's player list to be a PlayerView. A player
    /// that is off the field but has badges is saved with placeholder position values.
    /// </summary>
    private static bool WritePlayerView(System.Xml.XmlTextWriter xmlTW, ObjectView a_PlayerView, int index, BoardView a_BoardView)
    {
        if (a_PlayerView.m_InField || ((PlayerView)a_PlayerView).badges.HasBadges())
        {
            xmlTW.WriteStartElement("PlayerView");
            xmlTW.WriteStartAttribute("index");
            xmlTW.WriteValue(index);
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_SHOW_BODY_ORIENTATION_2D);
            xmlTW.WriteValue(((PlayerView)a_PlayerView).m_ShowPlayerBodyOrientation);
            xmlTW.WriteEndAttribute();

            if (a_PlayerView.m_InField)
            {
                xmlTW.WriteStartAttribute("X");
                // Worked example: PositionX 300, ColliderX 100 and width 800 give (300 - 100) /
                // 800 = 0.25. The value is rounded to three decimals and then multiplied by
                // a_MultiplierX. Rounding happens before the multiplier, so the stored value can
                // still carry more decimals.
                float l_NormalizedX = ((float)(a_PlayerView.m_PositionX - BoardManager.m_ColliderX) / BoardManager.m_ColliderWidth);
                l_NormalizedX = (float)System.Math.Round(l_NormalizedX, 3);
                l_NormalizedX *= FileManagerSettings.a_MultiplierX;
                xmlTW.WriteValue(l_NormalizedX.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute("Y");
                // Y is the absolute distance from ColliderY over the height. For example,
                // PositionY -250, ColliderY -50 and height 400 give |-200| / 400 = 0.5, which is
                // then rounded and scaled like X. A point below or above the collider origin by
                // the same amount gives the same Y.
                float l_NormalizedY = ((float)System.Math.Abs(a_PlayerView.m_PositionY - BoardManager.m_ColliderY) / BoardManager.m_ColliderHeight);
                l_NormalizedY = (float)System.Math.Round(l_NormalizedY, 3);
                l_NormalizedY *= FileManagerSettings.a_MultiplierY;
                xmlTW.WriteValue(l_NormalizedY.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute("A"/*Angle*/);
                // The angle is only rounded to three decimals. Unlike X and Y, it is not divided
                // or scaled.
                float l_NormalizedAngle = a_PlayerView.m_Angle;
                l_NormalizedAngle = (float)System.Math.Round(l_NormalizedAngle, 3);
                xmlTW.WriteValue(l_NormalizedAngle.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                xmlTW.WriteEndAttribute();


                xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_POSE);
                xmlTW.WriteValue(a_PlayerView.poseIndex);
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_IS_MIRRORED);
                xmlTW.WriteValue(((PlayerView)a_PlayerView).isPoseMirrored);
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_POSSESSED_BALL);
                xmlTW.WriteValue(((PlayerView)a_PlayerView).possessedBallId.ToString());
                xmlTW.WriteEndAttribute();

            }
            else
            {
                // An off-field player gets the string "-1" for X, Y and A and pose 0. The mirrored
                // and possessed-ball attributes are not written for it.
                xmlTW.WriteStartAttribute("X");
                xmlTW.WriteValue("-1");
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute("Y");
                xmlTW.WriteValue("-1");
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute("A"/*Angle*/);
                xmlTW.WriteValue("-1");
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_POSE);
                xmlTW.WriteValue(0);
                xmlTW.WriteEndAttribute();
            }

            // The in-field flag is written in both branches, so a reader can tell real coordinates
            // from the "-1" placeholders.
            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_IN_FIELD);
            xmlTW.WriteValue(a_PlayerView.m_InField);
            xmlTW.WriteEndAttribute();


            var playerView = (PlayerView)a_PlayerView;

            if (playerView.badges.HasBadges())
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_BADGES);
                xmlTW.WriteValue(playerView.badges.SerializeBadges());
                xmlTW.WriteEndAttribute();
            }

            // The bib attribute is written only when the view overrides the bib color and a bib
            // value exists.
            if (playerView.overrideBibColor && playerView.bib.HasValue)
            {
                WriteColorAttribute(xmlTW, FileManagerSettings.PLAYER_MODEL_ATTR_BIB, playerView.bib.Value);
            }

            xmlTW.WriteEndElement();

        }

        return true;

    }
    /// <summary>
    /// Objects not in the field write nothing. In-field objects get their type as an integer,
    /// position normalized the same way as players, rounded angle, pose, mirroring and unique id.
    /// </summary>
    private static bool WriteObjectView(System.Xml.XmlTextWriter xmlTW, ObjectView a_ObjectView, BoardView a_BoardView)
    {

        if (a_ObjectView.m_InField)
        {
            xmlTW.WriteStartElement(FileManagerSettings.OBJECT_VIEW_TAG);

            xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_TYPE_TAG);
            xmlTW.WriteValue((int)a_ObjectView.m_ObjectType);
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute("X");
            float l_NormalizedX = ((float)(a_ObjectView.m_PositionX - BoardManager.m_ColliderX) / BoardManager.m_ColliderWidth);
            l_NormalizedX = (float)System.Math.Round(l_NormalizedX, 3);
            l_NormalizedX *= FileManagerSettings.a_MultiplierX;
            xmlTW.WriteValue(l_NormalizedX.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute("Y");
            float l_NormalizedY = ((float)System.Math.Abs(a_ObjectView.m_PositionY - BoardManager.m_ColliderY) / BoardManager.m_ColliderHeight);
            l_NormalizedY = (float)System.Math.Round(l_NormalizedY, 3);
            l_NormalizedY *= FileManagerSettings.a_MultiplierY;
            xmlTW.WriteValue(l_NormalizedY.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute("A"/*Angle*/);
            float l_NormalizedAngle = a_ObjectView.m_Angle;
            l_NormalizedAngle = (float)System.Math.Round(l_NormalizedAngle, 3);
            xmlTW.WriteValue(l_NormalizedAngle.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute((FileManagerSettings.OBJECT_VIEW_POSE));
            xmlTW.WriteValue(a_ObjectView.poseIndex);
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute((FileManagerSettings.OBJECT_VIEW_IS_MIRRORED));
            xmlTW.WriteValue(a_ObjectView.isPoseMirrored);
            xmlTW.WriteEndAttribute();


            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_UNIQUE_ID);
            xmlTW.WriteValue(a_ObjectView.m_ObjectModel.m_UniqueId.ToString());
            xmlTW.WriteEndAttribute();

            // Height is stored only for these nine object types, rounded to three decimals with
            // invariant culture.
            if (a_ObjectView.m_ObjectType == OBJECT_TYPE.BALL || a_ObjectView.m_ObjectType == OBJECT_TYPE.LARGE_BALL || a_ObjectView.m_ObjectType == OBJECT_TYPE.SMALL_BALL || a_ObjectView.m_ObjectType == OBJECT_TYPE.REACTION_BALL || a_ObjectView.m_ObjectType == OBJECT_TYPE.HPOLE || a_ObjectView.m_ObjectType == OBJECT_TYPE.WEIGHT || a_ObjectView.m_ObjectType == OBJECT_TYPE.RUGBY_BALL || a_ObjectView.m_ObjectType == OBJECT_TYPE.TENNIS_BALL || a_ObjectView.m_ObjectType == OBJECT_TYPE.VOLLEY_BALL)
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_HEIGHT);
                float l_Height = a_ObjectView.m_Height;
                l_Height = (float)System.Math.Round(l_Height, 3);

                xmlTW.WriteValue(l_Height.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                xmlTW.WriteEndAttribute();
            }


            // For ItemView objects, the custom properties are written when present, and the custom
            // image plus its size only when a texture exists. Size and rotation are always
            // written. The custom color is written only when the item overrides its color.
            var itemView = a_ObjectView as ItemView;
            if (itemView != null)
            {
                if (itemView.customProp != null)
                {
                    if (itemView.customProp.itemTexture != null)
                    {
                        xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE);
                        xmlTW.WriteValue(itemView.customProp.itemTexture.EncodeToPNG());
                        xmlTW.WriteEndAttribute();
                        xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE_WIDTH);
                        xmlTW.WriteValue(itemView.customProp.itemTexture.width);
                        xmlTW.WriteEndAttribute();
                        xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE_HEIGHT);
                        xmlTW.WriteValue(itemView.customProp.itemTexture.height);
                        xmlTW.WriteEndAttribute();
                    }
                    xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_NAME);
                    xmlTW.WriteValue(itemView.customProp.itemName);
                    xmlTW.WriteEndAttribute();

                    xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_SHOW_3D);
                    xmlTW.WriteValue(itemView.customProp.showIn3D);
                    xmlTW.WriteEndAttribute();

                    xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IS_BILLBOARD);
                    xmlTW.WriteValue(itemView.customProp.isBillboard);
                    xmlTW.WriteEndAttribute();

                }

                xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_SIZE);
                xmlTW.WriteValue(itemView.size);
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_ROTATION);
                xmlTW.WriteValue(itemView.rotation);
                xmlTW.WriteEndAttribute();

                if (itemView.overrideColor)
                {
                    WriteColorAttribute(xmlTW, FileManagerSettings.OBJECT_VIEW_CUSTOM_COLOR, itemView.customColor);
                }
            }

            // For TextView objects, the text, font size, colors, flags and normalized width and
            // height are written. Width and height use invariant culture.
            var textView = a_ObjectView as TextView;
            if (textView != null)
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_TEXT);
                xmlTW.WriteValue(textView.GetText());
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_FONT_SIZE);
                xmlTW.WriteValue(textView.GetFontSize());
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_WIDTH);
                xmlTW.WriteValue(textView.GetWidthHeightNormalized().x.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_HEIGHT);
                xmlTW.WriteValue(textView.GetWidthHeightNormalized().y.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_FONT_COLOR);
                xmlTW.WriteValue(textView.GetFontColorString());
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_BG_ACTIVE);
                xmlTW.WriteValue(textView.GetIsTransparentBackground());
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_BG_COLOR);
                xmlTW.WriteValue(textView.GetBackgroundColorString());
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_ANGLE_2D);
                xmlTW.WriteValue(textView.GetAngle2D());
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_SHOWS_IN_3D);
                xmlTW.WriteValue(textView.ShowsIn3D());
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_IS_BILLBOARD);
                xmlTW.WriteValue(textView.GetIsBillboard());
                xmlTW.WriteEndAttribute();
                xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_PINNED);
                xmlTW.WriteValue(textView.GetIsPinned());
                xmlTW.WriteEndAttribute();
            }

            xmlTW.WriteEndElement();
        }


        return true;
    }

    /// <summary>
    /// Writes the board overlay ink as an Ink element: the format attribute first, then the length
    /// attribute, then base64 text. When the ink is null or Save throws, the length is 0 and no
    /// text follows.
    /// </summary>
    private static bool WriteInk(System.Xml.XmlTextWriter xmlTW, BoardView a_BoardView)
    {

        byte[] currentData = null;
        xmlTW.WriteStartElement("Ink");

        xmlTW.WriteStartAttribute("InkFormat");
        xmlTW.WriteValue(((int)TP_InkFormatVersion).ToString());
        xmlTW.WriteEndAttribute();

        try
        {
            if(a_BoardView.m_InkOverlay.Ink != null)
                currentData = a_BoardView.m_InkOverlay.Ink.Save();
        }
        catch
        {
        }


        if (currentData != null )
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_LENGTH);
            xmlTW.WriteValue(currentData.Length);
            xmlTW.WriteEndAttribute();
            // The length attribute holds the byte count before encoding. For example, 300 bytes
            // give a length of 300 and 400 base64 characters of element text. The attribute has to
            // be written before this call, since base64 text is element content.
            xmlTW.WriteBase64(currentData, 0, currentData.Length);
            
        }
        else
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_LENGTH);
            xmlTW.WriteValue(0);
            xmlTW.WriteEndAttribute();
        }
        xmlTW.WriteEndElement();
        return true;
    }

    /// <summary>
    /// Writes the notes element for one board. The comments attribute appears whenever comments are
    /// not null, even if they are empty. The FC and notes fields are written only when non-empty,
    /// so an empty note and a missing one look the same in the file.
    /// </summary>
    private static bool WriteNotesCommentsAndInk(System.Xml.XmlTextWriter xmlTW, BoardView a_BoardView)
    {
        xmlTW.WriteStartElement(FileManagerSettings.BOARD_NOTES_TAG);

        if (a_BoardView.m_BoardComments != null)
        {            
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_COMMENTS_TAG);
            xmlTW.WriteValue(a_BoardView.m_BoardComments);
            xmlTW.WriteEndAttribute();
        }

        if (!string.IsNullOrEmpty(a_BoardView.m_FC1))
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_FC1);
            xmlTW.WriteValue(a_BoardView.m_FC1);
            xmlTW.WriteEndAttribute();
        }

        if (!string.IsNullOrEmpty(a_BoardView.m_FC2))
        {

            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_FC2);
            xmlTW.WriteValue(a_BoardView.m_FC2);
            xmlTW.WriteEndAttribute();
        }

        if (!string.IsNullOrEmpty(a_BoardView.m_FC3))
        {

            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_FC3);
            xmlTW.WriteValue(a_BoardView.m_FC3);
            xmlTW.WriteEndAttribute();
        }

        if (!string.IsNullOrEmpty(a_BoardView.m_FC4))
        {

            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_FC4);
            xmlTW.WriteValue(a_BoardView.m_FC4);
            xmlTW.WriteEndAttribute();
        }

        if (!string.IsNullOrEmpty(a_BoardView.m_NotesPlayers))
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NOTES_PLAYERS);
            xmlTW.WriteValue(a_BoardView.m_NotesPlayers);
            xmlTW.WriteEndAttribute();
        }
        
        if (!string.IsNullOrEmpty(a_BoardView.m_NotesSpace))
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NOTES_SPACE);
            xmlTW.WriteValue(a_BoardView.m_NotesSpace);
            xmlTW.WriteEndAttribute();
        }

        if (!string.IsNullOrEmpty(a_BoardView.m_NotesIntensity))
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NOTES_INTENSITY);
            xmlTW.WriteValue(a_BoardView.m_NotesIntensity);
            xmlTW.WriteEndAttribute();
        }


        if (!string.IsNullOrEmpty(a_BoardView.m_NotesTime))
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NOTES_TIME);
            xmlTW.WriteValue(a_BoardView.m_NotesTime);
            xmlTW.WriteEndAttribute();
        }


        if (!string.IsNullOrEmpty(a_BoardView.m_NotesRest))
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NOTES_REST);
            xmlTW.WriteValue(a_BoardView.m_NotesRest);
            xmlTW.WriteEndAttribute();
        }


        if (!string.IsNullOrEmpty(a_BoardView.m_NotesRepetition))
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NOTES_REPETITIONS);
            xmlTW.WriteValue(a_BoardView.m_NotesRepetition);
            xmlTW.WriteEndAttribute();
        }

        byte[] currentData = null;
        // The format attribute is written whenever a notes ink object exists. Length and base64
        // data follow only when that ink has at least one stroke, so an ink with zero strokes
        // leaves the format attribute with no length. With the PXI format, currentData would stay
        // null and length 0 would be written.
        if (a_BoardView.m_NotesInk != null)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_FORMAT);
            xmlTW.WriteValue(((int)TP_InkFormatVersion).ToString());
            xmlTW.WriteEndAttribute();

            if (a_BoardView.m_NotesInk.Strokes.Count > 0)
            {

                if (TP_InkFormatVersion != FileManagerSettings.InkFormatVersion.PXI)
                {
                    currentData = a_BoardView.m_NotesInk.Save();
                }



                if (currentData != null)
                {
                    xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_INKLENGTH_TAG);
                    xmlTW.WriteValue(currentData.Length);
                    xmlTW.WriteEndAttribute();
                    // The base64 text is the last content of the notes element. Nothing may add
                    // attributes to it after this point.
                    xmlTW.WriteBase64(currentData, 0, currentData.Length);

                }
                else
                {
                    xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_NOTES_INKLENGTH_TAG);
                    xmlTW.WriteValue(0);
                    xmlTW.WriteEndAttribute();
                }

            }
        }


        xmlTW.WriteEndElement();
        return true;
    }

    /// <summary>
    /// Starts at index 1, skipping entry 0. Every later entry is cast to AnimatedBoardView, so the
    /// list must hold only that type from index 1 on, or the cast throws and the save fails at step
    /// 5.
    /// </summary>
    private static bool WriteAnimatedBoardList(System.Xml.XmlTextWriter xmlTW){
        xmlTW.WriteStartElement(FileManagerSettings.ANIMATED_BOARDLIST_TAG);
        for (int i = 1; i < BoardManager.m_AnimationBoardViewList.Count; i++){
            WriteAnimatedBoardView(xmlTW, (AnimatedBoardView)BoardManager.m_AnimationBoardViewList[i]);
        }
        xmlTW.WriteEndElement();
        return true;
    }

    /// <summary>
    /// Board-level attributes match WriteBoardView, with the speed index and speed factor added.
    /// The notes element comes next, then one frame element per frame from 0 to m_NumberOfFrames -
    /// 1. Each frame holds its ink, two TeamViews and the items. The scale and translation locals
    /// stay at 1, 1, 0, 0 and are passed down unchanged.
    /// </summary>
    private static bool WriteAnimatedBoardView(System.Xml.XmlTextWriter xmlTW, AnimatedBoardView a_BoardView)
    {
        float scaleX = 1;
        float scaleY = 1;
        float transX = 0;
        float transY = 0;
        xmlTW.WriteStartElement(FileManagerSettings.ANIMATED_BOARDVIEW_TAG);
        if(a_BoardView.m_BoardName != null)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NAME_TAG);
            xmlTW.WriteValue(a_BoardView.m_BoardName);
            xmlTW.WriteEndAttribute();
        }

        xmlTW.WriteStartAttribute(FileManagerSettings.ANIMATED_BOARDVIEW_SPEED_TAG);
        // The speed index uses plain ToString, while the speed factor uses invariant culture so
        // its decimal mark is always ".".
        xmlTW.WriteValue(a_BoardView.GetSpeedIndex().ToString());
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.ANIMATED_BOARDVIEW_SPEED_FLOAT_TAG);
        xmlTW.WriteValue(a_BoardView.GetSpeedFactor().ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute("camera");
        xmlTW.WriteValue(a_BoardView.m_Camera.cameraIndex);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute("cameraPerspective");
        xmlTW.WriteValue(a_BoardView.m_Camera.perspective);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute("cameraReverse");
        xmlTW.WriteValue(a_BoardView.m_Camera.reverse);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_FIELD_TEXTURE);
        xmlTW.WriteValue((int)a_BoardView.m_FieldModel.currentTexture);
        xmlTW.WriteEndAttribute();

        if (a_BoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO)
        {
            byte[] photoBytes = a_BoardView.m_FieldModel.GetPhotoTextureBytes();
            if (photoBytes != null)
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE);
                string str = System.Convert.ToBase64String(photoBytes);
                xmlTW.WriteValue(str);
                xmlTW.WriteEndAttribute();
            }

            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE_BLACK_BG);
            xmlTW.WriteValue(a_BoardView.m_FieldModel.fieldPhotoBGIsBlack);
            xmlTW.WriteEndAttribute();


            WriteColorAttribute(xmlTW, FileManagerSettings.BOARD_VIEW_FIELD_PHOTO_TEXTURE_BG_COLOR, a_BoardView.m_FieldModel.photoBGColor);
        }

        if (a_BoardView.m_FieldModel.isNewPhotoColider)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_NEWFIELD);
            xmlTW.WriteValue(true);
            xmlTW.WriteEndAttribute();
        }

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE);
        xmlTW.WriteValue(a_BoardView.m_FieldModel.isBlackWhite);
        xmlTW.WriteEndAttribute();

        if (a_BoardView.m_FieldModel.isBlackWhite)
        {
            WriteColorAttribute(xmlTW, FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_BACK, a_BoardView.m_FieldModel.backgroundColor);
            WriteColorAttribute(xmlTW, FileManagerSettings.BOARD_VIEW_FIELD_BLACK_WHITE_FORE, a_BoardView.m_FieldModel.foregroundColor);
        }

        string[] connectorsStrings = a_BoardView.m_Connectors.GetConnectorsStrings();

        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS);
        xmlTW.WriteString(connectorsStrings[0]);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_COLORS);
        xmlTW.WriteString(connectorsStrings[1]);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_VISIBILITY);
        xmlTW.WriteString(connectorsStrings[2]);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_CONNECTORS_START_END_FRAMES);
        xmlTW.WriteString(connectorsStrings[3]);
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_TRAILS);
        xmlTW.WriteString(a_BoardView.m_Trails.GetTrailsString());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_GODFINGER);
        xmlTW.WriteString(a_BoardView.m_Godfingers.GetGodfingersString());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_VIDEOS);
        xmlTW.WriteString(a_BoardView.m_VideoList.Serialize());
        xmlTW.WriteEndAttribute();
        xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_TAXONOMIES);
        xmlTW.WriteString(a_BoardView.m_ActiveTaxonomyIndexes.ConcatToString(", "));
        xmlTW.WriteEndAttribute();
        
        
        if(a_BoardView.m_Board3DCameraInfo != null)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_3DDIST);
            xmlTW.WriteString(a_BoardView.m_Board3DCameraInfo.distance.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_3DPITCH);
            xmlTW.WriteString(a_BoardView.m_Board3DCameraInfo.pitch.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();
            xmlTW.WriteStartAttribute(FileManagerSettings.BOARD_VIEW_3DYAW);
            xmlTW.WriteString(a_BoardView.m_Board3DCameraInfo.yaw.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();
            WriteVector3(xmlTW, FileManagerSettings.BOARD_VIEW_3DPAN, a_BoardView.m_Board3DCameraInfo.panOffset);
        }


        WriteNotesCommentsAndInk(xmlTW, a_BoardView);

        // Each per-object frame list and m_BoardFrames must have at least m_NumberOfFrames
        // entries, or indexing throws. The frame's ink element is written before the team views
        // inside the frame element.
        for (int i = 0; i < a_BoardView.m_NumberOfFrames; i++){
            xmlTW.WriteStartElement(FileManagerSettings.ANIMATED_FRAME_TAG);
            xmlTW.WriteStartAttribute("n");
            xmlTW.WriteValue(i);
            xmlTW.WriteEndAttribute();
            WriteAnimatedBoardViewAssociatedStroke(xmlTW, a_BoardView, i,scaleX,scaleY,transX,transY);
            // For players, the index advances for every list entry whether or not the player was
            // added, so it equals the list position. For example, if A is not added and B is, B is
            // saved with index 1.
            int index = 0;
            xmlTW.WriteStartElement(FileManagerSettings.TEAM_VIEW_TAG);
            foreach(AnimatedObjectView playerView in a_BoardView.m_TeamView1.m_PlayerViewList)
            {
                if (playerView.m_AddedToAnimation)
                {
                    WriteAnimatedObjectView(xmlTW, playerView, index, i, a_BoardView , scaleX,scaleY,transX,transY);
                }
                index++;                
            }
            xmlTW.WriteEndElement();
            xmlTW.WriteStartElement(FileManagerSettings.TEAM_VIEW_TAG);
            index = 0;
            foreach (AnimatedObjectView playerView in a_BoardView.m_TeamView2.m_PlayerViewList)
            {
                if (playerView.m_AddedToAnimation)
                {
                    WriteAnimatedObjectView(xmlTW, playerView, index, i, a_BoardView , scaleX,scaleY,transX,transY);
                }
                index++;
            }
            xmlTW.WriteEndElement();
            xmlTW.WriteStartElement(FileManagerSettings.ITEMS_VIEW_TAG);

            // For items, the index advances only for added objects. If the first two items are not
            // added and the third is, the third is saved with index 0. Texts restart at 0 inside
            // the same items element, so an item and a text can share an index.
            index = 0;
            foreach (AnimatedObjectView objectView in a_BoardView.m_TrainningItems.m_ObjectList)
            {
                if (objectView.m_AddedToAnimation)
                {
                    WriteAnimatedObjectView(xmlTW, objectView, index, i, a_BoardView , scaleX,scaleY,transX,transY);
                    index++;
                }
            }

            // Write Animated Texts
            index = 0;
            foreach (TextView textView in a_BoardView.m_TextObjects.textList)
            {
                if (textView.m_AddedToAnimation)
                {
                    WriteAnimatedObjectView(xmlTW, textView, index, i, a_BoardView , scaleX,scaleY,transX,transY);
                    index++;
                }
            }
            xmlTW.WriteEndElement();

            xmlTW.WriteEndElement();
        }

        xmlTW.WriteEndElement();

        return true;
    }

    /// <summary>
    /// Writes an ink element for one animation frame. It collects each StrokeGameObject's
    /// associated stroke into a single temporary Ink and saves that. A frame with no strokes gets
    /// only the format attribute. A failure while serializing is swallowed and gives length 0.
    /// </summary>
    private static bool WriteAnimatedBoardViewAssociatedStroke(System.Xml.XmlTextWriter xmlTW, AnimatedBoardView a_BoardView, int a_Frame, float a_ScaleX, float a_ScaleY, float a_TransX, float a_TransY)
    {
        byte[] inkData = null; ;
        xmlTW.WriteStartElement(FileManagerSettings.INK_TAG);
        xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_FORMAT);
        xmlTW.WriteValue(((int)TP_InkFormatVersion).ToString());
        xmlTW.WriteEndAttribute();

        if (a_BoardView.m_BoardFrames[a_Frame].Strokes.Count > 0)
        {
            try
            {
                List<TaldeLin.Prancheta.TPInk.Stroke> frameStrokeList = new List<TaldeLin.Prancheta.TPInk.Stroke>();
                foreach (StrokeGameObject l_StrokeObj in a_BoardView.m_BoardFrames[a_Frame].Strokes)
                {
                    // Add the stroke to a temporary list
                    frameStrokeList.Add(l_StrokeObj.m_AssociatedStroke);
                }

                // Serialize the strokes
                inkData = SerializeStrokes(frameStrokeList);
            }
            catch
            {
            }

            if (inkData != null)
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_LENGTH);
                xmlTW.WriteValue(inkData.Length);
                xmlTW.WriteEndAttribute();
                xmlTW.WriteBase64(inkData, 0, inkData.Length);

            }
            else
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_LENGTH);
                xmlTW.WriteValue(0);
                xmlTW.WriteEndAttribute();
            }
        }
        xmlTW.WriteEndElement();
        return true;

    }
    /// <summary>
    /// Players are written under the player tag with no type attribute. Other objects get the
    /// object tag, their type, and, in frame 0 only, item customization such as the image, name,
    /// size, color and rotation. Both kinds then get the index and unique id. Stroke data is always
    /// written last, because its base64 text is element content.
    /// </summary>
    private static bool WriteAnimatedObjectView(System.Xml.XmlTextWriter xmlTW, AnimatedObjectView a_PlayerView, int index, int frame, BoardView a_BoardView,
        float l_ScaleX, float l_ScaleY, float l_TransX, float l_TransY)
    {

        if (a_PlayerView.m_ObjectType != OBJECT_TYPE.PLAYER)
        {
            xmlTW.WriteStartElement(FileManagerSettings.ANIMATED_OBJECT_VIEW_TAG);

            xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_TYPE_TAG);
            xmlTW.WriteValue((int)a_PlayerView.m_ObjectType);
            xmlTW.WriteEndAttribute();

            if (frame == 0)
            {
                ItemView itemView = a_PlayerView as ItemView;
                if (itemView != null)
                {
                    if (itemView.customProp != null)
                    {
                        if (itemView.customProp.itemTexture != null)
                        {
                            xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE);
                            xmlTW.WriteValue(itemView.customProp.itemTexture.EncodeToPNG());
                            xmlTW.WriteEndAttribute();
                            xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE_WIDTH);
                            xmlTW.WriteValue(itemView.customProp.itemTexture.width);
                            xmlTW.WriteEndAttribute();
                            xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IMAGE_HEIGHT);
                            xmlTW.WriteValue(itemView.customProp.itemTexture.height);
                            xmlTW.WriteEndAttribute();
                        }
                        xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_NAME);
                        xmlTW.WriteValue(itemView.customProp.itemName);
                        xmlTW.WriteEndAttribute();

                        xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_SHOW_3D);
                        xmlTW.WriteValue(itemView.customProp.showIn3D);
                        xmlTW.WriteEndAttribute();

                        xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_CUSTOM_IS_BILLBOARD);
                        xmlTW.WriteValue(itemView.customProp.isBillboard);
                        xmlTW.WriteEndAttribute();
                    }

                    xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_SIZE);
                    xmlTW.WriteValue(itemView.size);
                    xmlTW.WriteEndAttribute();

                    if (itemView.overrideColor)
                    {
                        WriteColorAttribute(xmlTW, FileManagerSettings.OBJECT_VIEW_CUSTOM_COLOR, itemView.customColor);
                    }

                    xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_ROTATION);
                    xmlTW.WriteValue(itemView.rotation);
                    xmlTW.WriteEndAttribute();
                }


            }
        }
        else {
            xmlTW.WriteStartElement(FileManagerSettings.ANIMATED_PLAYERVIEW_TAG);
        }
        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_ATTR_INDEX);
        xmlTW.WriteValue(index);
        xmlTW.WriteEndAttribute();

        xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_MODEL_UNIQUE_ID);
        xmlTW.WriteValue(a_PlayerView.m_ObjectModel.m_UniqueId.ToString());
        xmlTW.WriteEndAttribute();

        // In animation frames, height is stored only for these six object types.
        if (a_PlayerView.m_ObjectType == OBJECT_TYPE.RUGBY_BALL || a_PlayerView.m_ObjectType == OBJECT_TYPE.TENNIS_BALL || a_PlayerView.m_ObjectType == OBJECT_TYPE.VOLLEY_BALL
            || a_PlayerView.m_ObjectType == OBJECT_TYPE.REACTION_BALL || a_PlayerView.m_ObjectType == OBJECT_TYPE.WEIGHT || a_PlayerView.m_ObjectType == OBJECT_TYPE.HPOLE)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_HEIGHT);
            float l_Height = a_PlayerView.m_Height;
            l_Height = (float)System.Math.Round(l_Height, 3);

            xmlTW.WriteValue(l_Height.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();
        }


        var textView = a_PlayerView as TextView;
        if (textView != null)
        {
            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_TEXT);
            xmlTW.WriteValue(textView.GetText());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_FONT_SIZE);
            xmlTW.WriteValue(textView.GetFontSize());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_WIDTH);
            xmlTW.WriteValue(textView.GetWidthHeightNormalized().x.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_HEIGHT);
            xmlTW.WriteValue(textView.GetWidthHeightNormalized().y.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_FONT_COLOR);
            xmlTW.WriteValue(textView.GetFontColorString());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_BG_ACTIVE);
            xmlTW.WriteValue(textView.GetIsTransparentBackground());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_BG_COLOR);
            xmlTW.WriteValue(textView.GetBackgroundColorString());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_ANGLE_2D);
            xmlTW.WriteValue(textView.GetAngle2D());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_SHOWS_IN_3D);
            xmlTW.WriteValue(textView.ShowsIn3D());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_IS_BILLBOARD);
            xmlTW.WriteValue(textView.GetIsBillboard());
            xmlTW.WriteEndAttribute();
            xmlTW.WriteStartAttribute(FileManagerSettings.TEXT_VIEW_ATTR_PINNED);
            xmlTW.WriteValue(textView.GetIsPinned());
            xmlTW.WriteEndAttribute();
        }

        // An off-field frame stores the infield flag as "False", zeros for X, Y and A,
        // showinkpath, the in-field bool, and badges and bib for players. No stroke is written for
        // it.
        if (a_PlayerView.m_FrameList[frame].InField != true){
            xmlTW.WriteStartAttribute(FileManagerSettings.ANIMATED_PLAYER_VIEW_INFIELD_ATTR);
            xmlTW.WriteString(false.ToString());
            xmlTW.WriteEndAttribute();
            float l_NormalizedX = 0;
            xmlTW.WriteStartAttribute("X");
            xmlTW.WriteValue(l_NormalizedX.ToString(CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();
            float l_NormalizedY = 0;
            xmlTW.WriteStartAttribute("Y");
            xmlTW.WriteValue(l_NormalizedY.ToString(CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            float l_NormalizedAngle = 0;
            xmlTW.WriteStartAttribute("A");
            xmlTW.WriteValue(l_NormalizedAngle.ToString(CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute("showinkpath");
            xmlTW.WriteValue(a_PlayerView.ShowInkPath.ToString());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_IN_FIELD);
            xmlTW.WriteValue(a_PlayerView.m_FrameList[frame].InField);
            xmlTW.WriteEndAttribute();

            if (a_PlayerView is PlayerView)
            {
                var playerView = (PlayerView)a_PlayerView;

                if (playerView.badges.HasBadges())
                {
                    xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_BADGES);
                    xmlTW.WriteValue(playerView.badges.SerializeBadges());
                    xmlTW.WriteEndAttribute();
                }

                if (playerView.overrideBibColor && playerView.bib.HasValue)
                {
                    WriteColorAttribute(xmlTW, FileManagerSettings.PLAYER_MODEL_ATTR_BIB, playerView.bib.Value);
                }

            }
        }else{
            xmlTW.WriteStartAttribute(FileManagerSettings.ANIMATED_PLAYER_VIEW_INFIELD_ATTR);
            xmlTW.WriteString(true.ToString());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute("X");
            // The position uses this frame's stored coordinates, with the same formula as static
            // views. For example, x 300, ColliderX 100 and width 800 give 0.25, which is then
            // rounded and multiplied by a_MultiplierX.
            float l_NormalizedX = ((float)(a_PlayerView.m_FrameList[frame].Position.x - BoardManager.m_ColliderX) / BoardManager.m_ColliderWidth);
            l_NormalizedX = (float)System.Math.Round(l_NormalizedX, 3);
            l_NormalizedX *= FileManagerSettings.a_MultiplierX;
            xmlTW.WriteValue(l_NormalizedX.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute("Y");
            float l_NormalizedY = ((float)System.Math.Abs(a_PlayerView.m_FrameList[frame].Position.y - BoardManager.m_ColliderY) / BoardManager.m_ColliderHeight);
            l_NormalizedY = (float)System.Math.Round(l_NormalizedY, 3);
            l_NormalizedY *= FileManagerSettings.a_MultiplierY;
            xmlTW.WriteValue(l_NormalizedY.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_BODY_ORIENTATION);
            xmlTW.WriteValue((int)a_PlayerView.m_FrameList[frame].m_BodyOrientation);
            xmlTW.WriteEndAttribute();

            // 3D action and goalkeeper-block values are written only when they are not UNSET, so
            // an absent attribute means UNSET.
            if(a_PlayerView.m_FrameList[frame].m_3DAnimationAction != AnimationAction.ACTION_TYPE.UNSET)
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_ACTION_ANIMATION_3D);
                xmlTW.WriteValue((int)a_PlayerView.m_FrameList[frame].m_3DAnimationAction);
                xmlTW.WriteEndAttribute();
            }

            if(a_PlayerView.m_FrameList[frame].m_3DGKBlockAction != AnimationAction.ACTION_TYPE.UNSET)
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_GKBLOCK_ANIMATION_3D);
                xmlTW.WriteValue((int)a_PlayerView.m_FrameList[frame].m_3DGKBlockAction);
                xmlTW.WriteEndAttribute();
            }

            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_ACTION_ANIMATION_3D_MIRRORED);
            xmlTW.WriteValue(a_PlayerView.m_FrameList[frame].m_IsActionMirrored);
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_FRAME_SHOW_BODY_ORIENTATION_2D);
            xmlTW.WriteValue(a_PlayerView.m_ShowPlayerBodyOrientation);
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute("A"/*Angle*/);
            float l_NormalizedAngle = a_PlayerView.m_FrameList[frame].m_Angle;
            l_NormalizedAngle = (float)System.Math.Round(l_NormalizedAngle, 3);
            xmlTW.WriteValue(l_NormalizedAngle.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute("showinkpath");
            xmlTW.WriteValue(a_PlayerView.ShowInkPath.ToString());
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_IN_FIELD);
            xmlTW.WriteValue(a_PlayerView.m_FrameList[frame].InField);
            xmlTW.WriteEndAttribute();

            xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_IS_FLYING);
            xmlTW.WriteValue(a_PlayerView.m_FrameList[frame].m_IsFlying);
            xmlTW.WriteEndAttribute();

            // Only PLAYER objects store a possessed ball id per frame.
            if (a_PlayerView.m_ObjectType == OBJECT_TYPE.PLAYER)
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.OBJECT_VIEW_POSSESSED_BALL);
                xmlTW.WriteValue(a_PlayerView.m_FrameList[frame].m_PossessedBallId.ToString());
                xmlTW.WriteEndAttribute();
            }

            if (a_PlayerView is PlayerView)
            {
                var playerView = (PlayerView)a_PlayerView;

                if (playerView.badges.HasBadges())
                {
                    xmlTW.WriteStartAttribute(FileManagerSettings.PLAYER_VIEW_BADGES);
                    xmlTW.WriteValue(playerView.badges.SerializeBadges());
                    xmlTW.WriteEndAttribute();
                }

                if (playerView.overrideBibColor && playerView.bib.HasValue)
                {
                    WriteColorAttribute(xmlTW, FileManagerSettings.PLAYER_MODEL_ATTR_BIB, playerView.bib.Value);
                }

            }
            // This must stay last, because it can write base64 element content and no attribute
            // may follow that.
            WriteAnimatedObjectViewAssociatedStroke(xmlTW, a_PlayerView, frame, l_ScaleX,l_ScaleY,l_TransX,l_TransY, a_BoardView);
        }
        xmlTW.WriteEndElement();

        return true;

    }

    /// <summary>
    /// Writes nothing when the frame has no associated stroke. Otherwise it adds a length attribute
    /// and a format attribute to the element the caller has open, then the base64 stroke data as
    /// its text. A serialization failure is swallowed and written as length 0.
    /// </summary>
    private static bool WriteAnimatedObjectViewAssociatedStroke(System.Xml.XmlTextWriter xmlTW, AnimatedObjectView a_PlayerView, int frame, float a_ScaleX, float a_ScaleY, float a_TransX, float a_TransY, BoardView a_BoardView)
    {
        byte[] inkData = null;

        if (a_PlayerView.m_FrameList[frame].AssociatedStroke != null)
        {
            try
            {
                inkData = SerializeStroke(a_PlayerView.m_FrameList[frame].AssociatedStroke.m_AssociatedStroke);
            }
            catch
            {
            }


            if (inkData != null )
            {
                xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_LENGTH);
                xmlTW.WriteValue(inkData.Length);
                xmlTW.WriteEndAttribute();

                xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_FORMAT);
                xmlTW.WriteValue(((int)TP_InkFormatVersion).ToString());
                xmlTW.WriteEndAttribute();

                xmlTW.WriteBase64(inkData, 0, inkData.Length);

            }else{
                xmlTW.WriteStartAttribute(FileManagerSettings.INK_ATTR_LENGTH);
                xmlTW.WriteValue(0);
                xmlTW.WriteEndAttribute();
            }
        }
        return true;

    }

    /// <summary>
    /// Wraps the given strokes in a new temporary Ink and returns the bytes from Ink.Save. The
    /// strokes are then deleted from that temporary Ink. If the list is empty, the result is
    /// whatever Save gives for an ink with no strokes.
    /// </summary>
    private static byte[] SerializeStrokes(List<TaldeLin.Prancheta.TPInk.Stroke> strokeToSave)
    {
        // Temporary ink pointer
        Ink l_AssociatedInk = null;
        // Temporary ink data
        byte[] l_InkData;

        // Create a new ink to save all the strokes
        l_AssociatedInk = new Ink();
        // Add the strokes to the ink
        foreach (TaldeLin.Prancheta.TPInk.Stroke s in strokeToSave)
        {
            l_AssociatedInk.AddStroke(s);
        }
        l_InkData = l_AssociatedInk.Save();
        // Delete all strokes off the Ink
        l_AssociatedInk.DeleteStrokes();
        // Nuke it
        l_AssociatedInk = null;

        return l_InkData;
    }

    /// <summary>
    /// Single-stroke form of SerializeStrokes: the stroke is added to a fresh Ink, saved, and
    /// deleted from it again.
    /// </summary>
    private static byte[] SerializeStroke(TaldeLin.Prancheta.TPInk.Stroke strokeToSave)
    {
        // Temporary ink pointer
        Ink l_AssociatedInk = null;
        // Temporary ink data
        byte[] l_InkData;

        // Create a new ink to save the stroke
        l_AssociatedInk = new Ink();
        // Add the stroke to the ink
        l_AssociatedInk.AddStroke(strokeToSave);
        l_InkData = l_AssociatedInk.Save();
        // Delete all strokes off the Ink
        l_AssociatedInk.DeleteStrokes();

        return l_InkData;
    }
}
