/// <summary>
/// Static lookup of every on-screen text by a fixed slot in DravatiaManager.localizedStrings. Slots
/// run without a gap from 0 to 433 across this class and all the nested classes, so the table
/// loaded for each language needs at least 434 entries in the same order. If the table is shorter,
/// reading a property whose slot is past its end throws an index error at that call, not when the
/// language loads.
/// </summary>
public class DravatiaText {

    /// <summary>
    /// Each getter reads the table again on every call and nothing is cached here. If
    /// DravatiaManager swaps localizedStrings for another language, every later read returns the new
    /// text. A text already copied into a UI element keeps the old language until it is read again.
    /// </summary>
    public static string PLAYER_LABEL          { get { return DravatiaManager.localizedStrings[0]; }              private set {} }
    /// <summary>
    /// The private set has an empty body, so code outside DravatiaText sees a read-only property,
    /// and an assignment made inside the class is accepted but discarded; the next read still
    /// returns slot 1 of the current table. Every property in this class and in its nested classes
    /// follows this same pattern.
    /// </summary>
    public static string OK_LABEL              { get { return DravatiaManager.localizedStrings[1]; }              private set {} }
    public static string CANCEL_LABEL          { get { return DravatiaManager.localizedStrings[2]; }              private set {} }
    /// <summary>
    /// The slot is a literal written into each getter, not derived from where the property sits.
    /// Moving this property elsewhere in the class still reads slot 3; only editing the literal
    /// changes which text comes back.
    /// </summary>
    public static string STARTER_LABEL         { get { return DravatiaManager.localizedStrings[3]; }              private set {} }
    public static string NAME_LABEL            { get { return DravatiaManager.localizedStrings[4]; }              private set {} }
    /// <summary>
    /// In this top-level run the literals follow declaration order with no gaps, starting with
    /// PLAYER_LABEL at 0, so NUM_LABEL, the sixth property, reads slot 5. Counting down these
    /// properties therefore gives the position of an entry in a language table.
    /// </summary>
    public static string NUM_LABEL             { get { return DravatiaManager.localizedStrings[5]; }              private set {} }
    public static string COLORS_LABEL          { get { return DravatiaManager.localizedStrings[6]; }              private set {} }
    public static string VIDEOS_LABEL          { get { return DravatiaManager.localizedStrings[7]; }              private set {} }
    /// <summary>
    /// No check is made on the entry found: an empty string in slot 8 comes back as an empty label,
    /// and a null entry is handed to the caller as null. Nothing here falls back to another
    /// language or to a default text.
    /// </summary>
    public static string FORMATION_LABEL       { get { return DravatiaManager.localizedStrings[8]; }              private set {} }
    public static string BACK_LABEL            { get { return DravatiaManager.localizedStrings[9]; }              private set {} }
    public static string LOAD_LABEL            { get { return DravatiaManager.localizedStrings[10]; }             private set {} }
    /// <summary>
    /// Each literal from 0 to 433 appears in exactly one getter across the class and its nested
    /// classes, so no two properties show the same entry. A new property given a literal that is
    /// already taken would make both properties show one text.
    /// </summary>
    public static string TEAMS_LABEL           { get { return DravatiaManager.localizedStrings[11]; }             private set {} }
    public static string POSITION_LABEL        { get { return DravatiaManager.localizedStrings[12]; }             private set {} }
    /// <summary>
    /// THREED_SETTINGS_LABEL at 13 and THREED_LABEL at 36 are separate slots, as are SETTINGS_LABEL
    /// at 32 and SETTINGS_WINDOW at 126. Each language table needs its own entry for each of them,
    /// even where two texts read alike.
    /// </summary>
    public static string THREED_SETTINGS_LABEL { get { return DravatiaManager.localizedStrings[13]; }             private set {} }
    public static string STORED_TEAMS_LABEL    { get { return DravatiaManager.localizedStrings[14]; }             private set {} }
    /// <summary>
    /// PLAYER_ITEM_SIZE_LABEL at 15, PLAYERS_SIZE_LABEL at 148 and ITEM_SIZE_LABEL at 149 read
    /// three different slots, so changing the text in one slot leaves the other two labels as they
    /// were.
    /// </summary>
    public static string PLAYER_ITEM_SIZE_LABEL{ get { return DravatiaManager.localizedStrings[15]; }             private set {} }
    public static string OPEN_FILE_LABEL       { get { return DravatiaManager.localizedStrings[16]; }             private set {} }
    public static string RENAME_FILE_LABEL     { get { return DravatiaManager.localizedStrings[17]; }             private set {} }
    public static string TAKE_PHOTO_LABEL      { get { return DravatiaManager.localizedStrings[18]; }             private set {} }
    public static string CHOOSE_IMAGE_LABEL    { get { return DravatiaManager.localizedStrings[19]; }             private set {} }
    public static string FRAME_LABEL           { get { return DravatiaManager.localizedStrings[20]; }             private set {} }
    /// <summary>
    /// Reading a property changes nothing in the table or in DravatiaManager; two reads in a row
    /// return the same entry unless localizedStrings was replaced or edited between them.
    /// </summary>
    public static string REGISTER_LOGIN_LABEL  { get { return DravatiaManager.localizedStrings[21]; }             private set {} }
    public static string EMAIL_LABEL           { get { return DravatiaManager.localizedStrings[22]; }             private set {} }
    public static string PASSWORD_LABEL        { get { return DravatiaManager.localizedStrings[23]; }             private set {} }
    public static string CONFIRM_LABEL         { get { return DravatiaManager.localizedStrings[24]; }             private set {} }
    /// <summary>
    /// ANIMATED_BOARDS_LABEL reads 25, STATIC_BOARDS_LABEL 26 and BOARDS_LABEL 34. Texts that
    /// belong together by name are not always neighbours in the table, so whoever edits a language
    /// table has to follow the literals rather than the names.
    /// </summary>
    public static string ANIMATED_BOARDS_LABEL { get { return DravatiaManager.localizedStrings[25]; }             private set {} }
    public static string STATIC_BOARDS_LABEL   { get { return DravatiaManager.localizedStrings[26]; }             private set {} }
    public static string RENAME_BOARD_LABEL    { get { return DravatiaManager.localizedStrings[27]; }             private set {} }
    public static string NOTES_LABEL           { get { return DravatiaManager.localizedStrings[28]; }             private set {} }
    /// <summary>
    /// If DravatiaManager.localizedStrings holds null instead of a table, every getter here fails
    /// at the moment it is read, with a null-reference error rather than the index error a short
    /// table gives.
    /// </summary>
    public static string NEW_PROJECT_LABEL     { get { return DravatiaManager.localizedStrings[29]; }             private set {} }
    public static string OPEN_PROJECT_LABEL    { get { return DravatiaManager.localizedStrings[30]; }             private set {} }
    public static string SAVE_AS_LABEL         { get { return DravatiaManager.localizedStrings[31]; }             private set {} }
    public static string SETTINGS_LABEL        { get { return DravatiaManager.localizedStrings[32]; }             private set {} }
    public static string HELP_LABEL            { get { return DravatiaManager.localizedStrings[33]; }             private set {} }
    public static string BOARDS_LABEL          { get { return DravatiaManager.localizedStrings[34]; }             private set {} }
    public static string FIELD_LABEL           { get { return DravatiaManager.localizedStrings[35]; }             private set {} }
    public static string THREED_LABEL          { get { return DravatiaManager.localizedStrings[36]; }             private set {} }
    /// <summary>
    /// The getters are static, so no DravatiaText instance is needed: callers write
    /// DravatiaText.MENU_LABEL, and the nested groups are reached through the outer name, for
    /// example DravatiaText.Confirmation.QUIT_TEXT.
    /// </summary>
    public static string MENU_LABEL            { get { return DravatiaManager.localizedStrings[37]; }             private set {} }
    public static string TOOLS_LABEL           { get { return DravatiaManager.localizedStrings[38]; }             private set {} }
    public static string EDIT_LABEL            { get { return DravatiaManager.localizedStrings[39]; }             private set {} }
    public static string ANIMATION_LABEL       { get { return DravatiaManager.localizedStrings[40]; }             private set {} }
    public static string CONTROLS_LABEL        { get { return DravatiaManager.localizedStrings[41]; }             private set {} }
    public static string ITEMS_LABEL           { get { return DravatiaManager.localizedStrings[42]; }             private set {} }
    /// <summary>
    /// Worked case for a short table: with 60 entries, slots 0 to 59 exist, so WEIGHT_LABEL at 59
    /// returns its text while HEIGHT_LABEL at 60 throws when read, as does every later property,
    /// the nested ones included.
    /// </summary>
    public static string DELETE_LABEL          { get { return DravatiaManager.localizedStrings[43]; }             private set {} }
    public static string SPEED_LABEL           { get { return DravatiaManager.localizedStrings[44]; }             private set {} }
    public static string CAMERA_LABEL          { get { return DravatiaManager.localizedStrings[45]; }             private set {} }
    public static string SCALE_LABEL           { get { return DravatiaManager.localizedStrings[46]; }             private set {} }
    public static string EXIT_LABEL            { get { return DravatiaManager.localizedStrings[47]; }             private set {} }
    public static string TEAM_SETTINGS_LABEL   { get { return DravatiaManager.localizedStrings[48]; }             private set {} }
    public static string ADD_PLAYER_LABEL      { get { return DravatiaManager.localizedStrings[49]; }             private set {} }
    /// <summary>
    /// YES_LABEL at 50 and NO_LABEL at 51 are adjacent slots; a language table that holds their two
    /// texts in reverse order swaps the answers on screen and raises no error, since nothing here
    /// checks what a slot contains.
    /// </summary>
    public static string YES_LABEL             { get { return DravatiaManager.localizedStrings[50]; }             private set {} }
    public static string NO_LABEL              { get { return DravatiaManager.localizedStrings[51]; }             private set {} }
    public static string TEAM_SQUAD_LABEL      { get { return DravatiaManager.localizedStrings[52]; }             private set {} }
    public static string TEXT_LABEL            { get { return DravatiaManager.localizedStrings[53]; }             private set {} }
    /// <summary>
    /// Entries are returned exactly as the table stores them; no trimming, change of case or
    /// formatting is applied here, so any such change has to be made by the caller or stored in the
    /// table itself.
    /// </summary>
    public static string FOLLOW_LABEL          { get { return DravatiaManager.localizedStrings[54]; }             private set {} }
    public static string ZOOM_LABEL            { get { return DravatiaManager.localizedStrings[55]; }             private set {} }
    public static string LINES_LABEL           { get { return DravatiaManager.localizedStrings[56]; }             private set {} }
    /// <summary>
    /// BLACK_WHITE_FIELD_LABEL is laid out with different spacing from its neighbours; layout has
    /// no effect, and its slot 57 continues the count straight on from LINES_LABEL at 56.
    /// </summary>
    public static string BLACK_WHITE_FIELD_LABEL { get { return DravatiaManager.localizedStrings[57]; }     private set {} }
    public static string AGE_LABEL             { get { return DravatiaManager.localizedStrings[58]; }             private set {} }
    public static string WEIGHT_LABEL          { get { return DravatiaManager.localizedStrings[59]; }             private set {} }
    public static string HEIGHT_LABEL          { get { return DravatiaManager.localizedStrings[60]; }             private set {} }
    public static string PHOTO_LABEL           { get { return DravatiaManager.localizedStrings[61]; }             private set {} }
    /// <summary>
    /// ADVANCED_MODE_LABEL at 62 and ADVANCED_LABEL at 81 are distinct entries, so editing one
    /// translation does not alter the other.
    /// </summary>
    public static string ADVANCED_MODE_LABEL   { get { return DravatiaManager.localizedStrings[62]; }             private set {} }
    public static string SQUAD_LABEL           { get { return DravatiaManager.localizedStrings[63]; }             private set {} }
    public static string SHARE_LABEL           { get { return DravatiaManager.localizedStrings[64]; }             private set {} }
    public static string SHARE_DOCUMENT_LABEL  { get { return DravatiaManager.localizedStrings[65]; }             private set {} }
    public static string BIB_LABEL             { get { return DravatiaManager.localizedStrings[66]; }             private set {} }
    public static string DOWNLOADED_ONLY_LABEL { get { return DravatiaManager.localizedStrings[67]; }             private set {} }
    public static string SEARCH_LABEL          { get { return DravatiaManager.localizedStrings[68]; }             private set {} }
    public static string DOWNLOAD_LABEL        { get { return DravatiaManager.localizedStrings[69]; }             private set {} }
    /// <summary>
    /// LAST_WEEK_LABEL, LAST_MONTH_LABEL and ALL_TIME_LABEL take slots 70 to 72 in a run, while
    /// LAST_LABEL at 117 is a further separate slot.
    /// </summary>
    public static string LAST_WEEK_LABEL       { get { return DravatiaManager.localizedStrings[70]; }             private set {} }
    public static string LAST_MONTH_LABEL      { get { return DravatiaManager.localizedStrings[71]; }             private set {} }
    public static string ALL_TIME_LABEL        { get { return DravatiaManager.localizedStrings[72]; }             private set {} }
    public static string DATE_LABEL            { get { return DravatiaManager.localizedStrings[73]; }             private set {} }
    public static string NUMBER_OF_BOARDS_LABEL { get { return DravatiaManager.localizedStrings[74]; }             private set {} }
    public static string PLAYERS_LABEL         { get { return DravatiaManager.localizedStrings[75]; }             private set {} }
    public static string SPACE_LABEL           { get { return DravatiaManager.localizedStrings[76]; }             private set {} }
    public static string INTENSITY_LABEL       { get { return DravatiaManager.localizedStrings[77]; }             private set {} }
    /// <summary>
    /// ACT_TIME_LABEL, REST_LABEL and REPETITIONS_LABEL read slots 78 to 80. Like every member here
    /// they return text only; this class holds no numbers, times or settings of its own.
    /// </summary>
    public static string ACT_TIME_LABEL        { get { return DravatiaManager.localizedStrings[78]; }             private set {} }
    public static string REST_LABEL            { get { return DravatiaManager.localizedStrings[79]; }             private set {} }
    public static string REPETITIONS_LABEL     { get { return DravatiaManager.localizedStrings[80]; }             private set {} }
    public static string ADVANCED_LABEL        { get { return DravatiaManager.localizedStrings[81]; }             private set {} }
    public static string CATEGORY_LABEL        { get { return DravatiaManager.localizedStrings[82]; }             private set {} }
    public static string LOGO_LABEL            { get { return DravatiaManager.localizedStrings[83]; }             private set {} }
    public static string FAVORITE_LABEL        { get { return DravatiaManager.localizedStrings[84]; }             private set {} }
    public static string TEAM_NAME_LABEL       { get { return DravatiaManager.localizedStrings[85]; }             private set {} }
    public static string BOARD_SELECTION_LABEL { get { return DravatiaManager.localizedStrings[86]; }             private set {} }
    /// <summary>
    /// CONNECTIONS_LABEL at 87 and CONNECTORS_LABEL at 88 have near-identical names and
    /// neighbouring slots; swapping their two literals would swap the texts without any compile
    /// error or runtime failure.
    /// </summary>
    public static string CONNECTIONS_LABEL     { get { return DravatiaManager.localizedStrings[87]; }             private set {} }
    public static string CONNECTORS_LABEL      { get { return DravatiaManager.localizedStrings[88]; }             private set {} }
    public static string COLOR_LABEL           { get { return DravatiaManager.localizedStrings[89]; }             private set {} }
    public static string VISIBLE_LABEL         { get { return DravatiaManager.localizedStrings[90]; }             private set {} }
    public static string EFFECTS_LABEL         { get { return DravatiaManager.localizedStrings[91]; }             private set {} }
    public static string TRAIL_LABEL           { get { return DravatiaManager.localizedStrings[92]; }             private set {} }
    public static string ANIMATE_GOALKEEPER_LABEL { get { return DravatiaManager.localizedStrings[93]; }          private set {} }
    public static string ADD_LABEL             { get { return DravatiaManager.localizedStrings[94]; }             private set {} }
    public static string HIGHLIGHTS_LABEL      { get { return DravatiaManager.localizedStrings[95]; }             private set {} }
    public static string POSES_LABEL           { get { return DravatiaManager.localizedStrings[96]; }             private set {} }
    public static string SELECT_POSE_LABEL     { get { return DravatiaManager.localizedStrings[97]; }             private set {} }
    /// <summary>
    /// MY_ACCOUNT_LABEL, ACCOUNT_TYPE_LABEL and EXPIRATION_DATE_LABEL read slots 98 to 100; any
    /// account value or date shown beside them comes from elsewhere, as this class returns only
    /// what the table holds at these slots.
    /// </summary>
    public static string MY_ACCOUNT_LABEL      { get { return DravatiaManager.localizedStrings[98]; }             private set {} }
    public static string ACCOUNT_TYPE_LABEL    { get { return DravatiaManager.localizedStrings[99]; }             private set {} }
    public static string EXPIRATION_DATE_LABEL { get { return DravatiaManager.localizedStrings[100]; }            private set {} }
    public static string ACTIONS_LABEL         { get { return DravatiaManager.localizedStrings[101]; }            private set {} }
    public static string APPEARANCE_LABEL      { get { return DravatiaManager.localizedStrings[102]; }            private set {} }
    public static string SAVE_LABEL            { get { return DravatiaManager.localizedStrings[103]; }            private set {} }
    public static string OPEN_LABEL            { get { return DravatiaManager.localizedStrings[104]; }            private set {} }
    public static string EXPORT_LABEL          { get { return DravatiaManager.localizedStrings[105]; }            private set {} }

    /// <summary>
    /// The blank line before this group does not restart the count: IMAGE_LABEL continues at 106
    /// right after EXPORT_LABEL at 105, with VIDEO_LABEL and DOCUMENT_LABEL following at 107 and
    /// 108.
    /// </summary>
    public static string IMAGE_LABEL    { get { return DravatiaManager.localizedStrings[106]; }      private set {} }
    public static string VIDEO_LABEL    { get { return DravatiaManager.localizedStrings[107]; }      private set {} }
    public static string DOCUMENT_LABEL { get { return DravatiaManager.localizedStrings[108]; }      private set {} }

    public static string PROJECT_LABEL              { get { return DravatiaManager.localizedStrings[109]; }         private set {} }
    public static string IMPORT_LABEL               { get { return DravatiaManager.localizedStrings[110]; }         private set {} }
    /// <summary>
    /// VELROTRA_PROJECTS_LABEL is read from slot 111 like any other entry; the text shown is
    /// whatever the active table holds there, and nothing about it is fixed in code.
    /// </summary>
    public static string VELROTRA_PROJECTS_LABEL { get { return DravatiaManager.localizedStrings[111]; }       private set {} }

    /// <summary>
    /// STYLE_LABEL is written across several lines with a space before the index bracket; neither
    /// changes anything, and the getter reads slot 112 exactly as the one-line properties above do.
    /// </summary>
    public static string STYLE_LABEL {
        get { return DravatiaManager.localizedStrings [112]; }
        private set { }
    }
    public static string LANGUAGE_LABEL {
        get { return DravatiaManager.localizedStrings [113]; }
        private set { }
    }

    /// <summary>
    /// SAVED_VIDEOS_LABEL at 114 and MORE_VIDEOS_LABEL at 115 are separate from VIDEOS_LABEL at 7,
    /// so a language table must hold all three.
    /// </summary>
    public static string SAVED_VIDEOS_LABEL {
        get { return DravatiaManager.localizedStrings [114]; }
        private set { }
    }

    public static string MORE_VIDEOS_LABEL {
        get { return DravatiaManager.localizedStrings [115]; }
        private set { }
    }

    public static string FULLSCREEN_LABEL {
        get { return DravatiaManager.localizedStrings [116]; }
        private set { }
    }

    public static string LAST_LABEL {
        get { return DravatiaManager.localizedStrings [117]; }
        private set { }
    }

    /// <summary>
    /// START_FRAME_LABEL at 118 and END_FRAME_LABEL at 119 are adjacent, while FRAME_LABEL sits far
    /// earlier at 20; all three show the intended texts only if every entry before them in the
    /// language table is in place.
    /// </summary>
    public static string START_FRAME_LABEL {
        get { return DravatiaManager.localizedStrings [118]; }
        private set { }
    }

    /// <summary>
    /// Worked case of a misaligned table: if one language's 434-entry table loses the entry meant
    /// for slot 117, every later entry moves up by one, so START_FRAME_LABEL at 118 shows the text
    /// meant for END_FRAME_LABEL, LAST_LABEL at 117 shows the start-frame text, and slot 433 no
    /// longer exists, so the last property throws.
    /// </summary>
    public static string END_FRAME_LABEL {
        get { return DravatiaManager.localizedStrings [119]; }
        private set { }
    }

    public static string TEAM_LABEL {
        get { return DravatiaManager.localizedStrings [120]; }
        private set { }
    }

    /// <summary>
    /// SELECT_ALL_LABEL at 121 and SELECT_LABEL at 147 are separate entries; neither text depends
    /// on the other.
    /// </summary>
    public static string SELECT_ALL_LABEL {
        get { return DravatiaManager.localizedStrings [121]; }
        private set { }
    }

    /// <summary>
    /// TEXT_INPUT_LABEL at 122 is a separate slot from TEXT_LABEL at 53, and
    /// SEARCH_UNLISTED_VIDEO_LABEL below at 123 is separate from SEARCH_LABEL at 68.
    /// </summary>
    public static string TEXT_INPUT_LABEL {
        get { return DravatiaManager.localizedStrings [122]; }
        private set { }
    }

    public static string SEARCH_UNLISTED_VIDEO_LABEL {
        get { return DravatiaManager.localizedStrings [123]; }
        private set { }
    }

    /// <summary>
    /// The entries at 124 and 125 are plain table reads; no link handling or search lives in this
    /// class, which only indexes the table.
    /// </summary>
    public static string YOUTUBE_LINK_LABEL { get { return DravatiaManager.localizedStrings [124]; } private set { } }

    public static string YOUTUBE_SEARCH_LABEL { get { return DravatiaManager.localizedStrings [125]; } private set { } }

    /// <summary>
    /// SETTINGS_WINDOW at 126 does not end in _LABEL but follows the same rule; name endings such
    /// as _LABEL, _TEXT or none play no part in the lookup, only the literal does.
    /// </summary>
    public static string SETTINGS_WINDOW { get { return DravatiaManager.localizedStrings [126]; } private set { } }

    public static string TUTORIAL_LABEL { get { return DravatiaManager.localizedStrings [127]; } private set { } }

    public static string CONTACT_LABEL { get { return DravatiaManager.localizedStrings [128]; } private set { } }

    /// <summary>
    /// TAXONOMIES_LABEL at 129 and TAXONOMIES_REFRESH at 144 lie fifteen slots apart in the table
    /// though their names relate.
    /// </summary>
    public static string TAXONOMIES_LABEL { get { return DravatiaManager.localizedStrings [129]; } private set { } }

    /// <summary>
    /// LOGIN_LABEL at 130 is separate from REGISTER_LOGIN_LABEL at 21; the three entries that
    /// follow, REMIND_PWD, PWD_SENT and LOGIN_FAIL, take 131 to 133 in a run.
    /// </summary>
    public static string LOGIN_LABEL { get { return DravatiaManager.localizedStrings [130]; } private set { } }

    public static string REMIND_PWD { get { return DravatiaManager.localizedStrings [131]; } private set { } }

    public static string PWD_SENT { get { return DravatiaManager.localizedStrings [132]; } private set { } }
    public static string LOGIN_FAIL{ get { return DravatiaManager.localizedStrings [133]; } private set { } }

    public static string SKIP_LABEL { get { return DravatiaManager.localizedStrings [134]; } private set { } }

    /// <summary>
    /// USER_EXISTS at 135 and REMIND_INVALID_EMAIL at 136 are separate from the mail-related
    /// messages in Confirmation at 162 and 163; each must sit in its own slot in every language
    /// table.
    /// </summary>
    public static string USER_EXISTS { get { return DravatiaManager.localizedStrings [135]; } private set { } }

    public static string REMIND_INVALID_EMAIL { get { return DravatiaManager.localizedStrings [136]; } private set { } }

    public static string LOGOUT_LABEL { get { return DravatiaManager.localizedStrings [137]; } private set { } }

    /// <summary>
    /// SYNC_LABEL at 138 is a different slot from Repositories.FILE_SYNC at 368.
    /// </summary>
    public static string SYNC_LABEL { get { return DravatiaManager.localizedStrings [138]; } private set { } }

    /// <summary>
    /// The prompt at 139 and AUTHENTICATION_FAILED at 140 are text only; no sign-in step runs in
    /// this class.
    /// </summary>
    public static string DROPBOX_ENTER_CODE { get { return DravatiaManager.localizedStrings [139]; } private set { } }

    public static string AUTHENTICATION_FAILED { get { return DravatiaManager.localizedStrings [140]; } private set { } }

    /// <summary>
    /// BALLS at 141 has no _LABEL ending but is read the same way as every other property here.
    /// </summary>
    public static string BALLS { get { return DravatiaManager.localizedStrings [141]; } private set { } }

    /// <summary>
    /// SUBSTITUTION_ALLBOARDS at 142 comes before SUBSTITUTION_TITLE at 143; the order of slots
    /// follows the literals, not the order in which any dialog shows its texts.
    /// </summary>
    public static string SUBSTITUTION_ALLBOARDS { get { return DravatiaManager.localizedStrings [142]; } private set { } }
    public static string SUBSTITUTION_TITLE { get { return DravatiaManager.localizedStrings [143]; } private set { } }
    public static string TAXONOMIES_REFRESH { get { return DravatiaManager.localizedStrings [144]; } private set { } }
    /// <summary>
    /// EXPORT_ALL at 145 is separate from EXPORT_LABEL at 105 and from the nested Export group at
    /// 262 to 269.
    /// </summary>
    public static string EXPORT_ALL { get { return DravatiaManager.localizedStrings [145]; } private set { } }
    public static string BLACK_BG { get { return DravatiaManager.localizedStrings [146]; } private set { } }
    public static string SELECT_LABEL { get { return DravatiaManager.localizedStrings [147]; } private set { } }
    public static string PLAYERS_SIZE_LABEL { get { return DravatiaManager.localizedStrings [148]; } private set { } }
    /// <summary>
    /// ITEM_SIZE_LABEL at 149 is the last top-level slot, so the top level fills 0 to 149, 150
    /// entries in all; the nested groups below take 150 to 433 without restarting the count.
    /// </summary>
    public static string ITEM_SIZE_LABEL { get { return DravatiaManager.localizedStrings [149]; } private set { } }

    //=========================================================================
    public class Confirmation {   
        /// <summary>
        /// Confirmation continues the shared count instead of starting at 0: its first property
        /// reads 150 and its last, UPLOAD_LABEL, reads 175, 26 slots in all. With a 160-entry table
        /// the first ten texts here, 150 to 159, come back and reads throw from DELETE_BOARD_TEXT
        /// at 160 onward.
        /// </summary>
        public static string SAVE_CHANGES_TEXT { get { return DravatiaManager.localizedStrings[150]; }  private set { } }
        public static string SAVE_CHANGES_NEW_PROJECT_TEXT { get { return DravatiaManager.localizedStrings[151]; } private set { } }
        public static string SAVE_BEFORE_VIDEO_TEXT { get { return DravatiaManager.localizedStrings[152]; } private set { } }
        public static string SAVE_CHANGES_QUIT_TEXT { get { return DravatiaManager.localizedStrings[153]; } private set { } }
        public static string QUIT_TEXT              { get { return DravatiaManager.localizedStrings[154]; } private set { } }
        /// <summary>
        /// OVERWRITE_FILE_TEXT at 155 here and FileDialog.OVERWRITE_PROJECT_TEXT at 210 are
        /// separate entries, as are INVALID_FOLDER_TEXT at 157 and
        /// FileDialog.INVALID_FOLDER_NAME_TEXT at 221.
        /// </summary>
        public static string OVERWRITE_FILE_TEXT    { get { return DravatiaManager.localizedStrings[155]; } private set { } }
        public static string INVALID_FILENAME_TEXT  { get { return DravatiaManager.localizedStrings[156]; } private set { } }
        public static string INVALID_FOLDER_TEXT    { get { return DravatiaManager.localizedStrings[157]; } private set { } }
        public static string NAME_ALREADY_EXISTS_LABEL { get { return DravatiaManager.localizedStrings[158]; } private set { } }
        public static string CONVERT_STATIC_BOARD_ANIM_TEXT { get { return DravatiaManager.localizedStrings[159]; } private set { } }
        public static string DELETE_BOARD_TEXT      { get { return DravatiaManager.localizedStrings[160]; } private set { } }
        /// <summary>
        /// The group a property is placed in only changes the name callers write, such as
        /// DravatiaText.Confirmation.USER_REGISTER_SUCCESS; the slot it reads, here 161, comes from
        /// the literal alone.
        /// </summary>
        public static string USER_REGISTER_SUCCESS  { get { return DravatiaManager.localizedStrings[161]; } private set { } }
        public static string INVALID_EMAIL_MATCH_PWD_TEXT { get { return DravatiaManager.localizedStrings[162]; } private set { } }
        public static string NO_EMAIL_TEXT          { get { return DravatiaManager.localizedStrings[163]; } private set { } }
        public static string ERASE_FRAME_TEXT       { get { return DravatiaManager.localizedStrings[164]; } private set { } }
        public static string RGB_VALUE_ERROR_TEXT   { get { return DravatiaManager.localizedStrings[165]; } private set { } }
        public static string STORE_TEAM_SUCCESS_TEXT { get { return DravatiaManager.localizedStrings[166]; } private set { } }
        public static string OVERWRITE_TEAM_TEXT    { get { return DravatiaManager.localizedStrings[167]; } private set { } }
        public static string REPOSITION_TEAM_TEXT   { get { return DravatiaManager.localizedStrings[168]; } private set { } }
        public static string ERASE_ALL_INK_TEXT     { get { return DravatiaManager.localizedStrings[169]; } private set { } }
        public static string DELETE_SELECTED_ITEM_TEXT { get { return DravatiaManager.localizedStrings[170]; } private set { } }
        public static string NO_ITEM_SELECTED_TEXT  { get { return DravatiaManager.localizedStrings[171]; } private set { } }
        public static string PROJECT_OPEN_FAIL_TEXT { get { return DravatiaManager.localizedStrings[172]; } private set { } }
        public static string ANIMATION_MORE_FRAMES_TEXT { get { return DravatiaManager.localizedStrings[173]; } private set { } }
        public static string SAVE_FAILED_TEXT       { get { return DravatiaManager.localizedStrings[174]; } private set { } }
        /// <summary>
        /// UPLOAD_LABEL at 175 closes Confirmation; the next group picks up at 176.
        /// </summary>
        public static string UPLOAD_LABEL           { get { return DravatiaManager.localizedStrings[175]; } private set { } }
    }

    //=========================================================================
    public class SubscriptionLabels {
        /// <summary>
        /// SubscriptionLabels takes slots 176 to 200, 25 entries, beginning right after
        /// Confirmation's last slot 175.
        /// </summary>
        public static string ERROR_UNVERIFIED_GRACE_DAYS_EXPIRED { get { return DravatiaManager.localizedStrings[176]; } private set { } }
        public static string ERROR_UNVERIFIED_ENTER_GRACE_DAYS { get { return DravatiaManager.localizedStrings[177]; } private set { } }
        public static string ERROR_EXPIRED_ENTER_GRACE_DAYS { get { return DravatiaManager.localizedStrings[178]; } private set { } }
        public static string ERROR_EXPIRED_GRACE_DAYS_EXPIRED { get { return DravatiaManager.localizedStrings[179]; } private set { } }
        public static string ERROR_INITIATE_PURCHASE { get { return DravatiaManager.localizedStrings[180]; } private set { } }
        /// <summary>
        /// The two connection errors at 181 and 182 are separate entries; a caller gets whichever
        /// slot it names, and neither falls back to the other.
        /// </summary>
        public static string ERROR_CONNECT_TO_APPLE_SERVER { get { return DravatiaManager.localizedStrings[181]; } private set { } }
        public static string ERROR_CONNECT_TO_SERVER { get { return DravatiaManager.localizedStrings[182]; } private set { } }
        public static string ERROR_INVALID_PROMOCODE { get { return DravatiaManager.localizedStrings[183]; } private set { } }
        /// <summary>
        /// The license texts at 184 to 187 and the license labels at 188 to 191 list the same four
        /// kinds in the same order, so each label is four slots after its text: FREE_LICENSE_TEXT
        /// at 184 pairs by name with FREE_LICENSE_LABEL at 188. Only the literals keep this
        /// spacing; nothing enforces it.
        /// </summary>
        public static string FREE_LICENSE_TEXT { get { return DravatiaManager.localizedStrings[184]; } private set { } }
        public static string YEAR_LICENSE_TEXT { get { return DravatiaManager.localizedStrings[185]; } private set { } }
        public static string PRO_LICENSE_TEXT { get { return DravatiaManager.localizedStrings[186]; } private set { } }
        public static string UNVERIFIED_LICENSE_TEXT { get { return DravatiaManager.localizedStrings[187]; } private set { } }
        public static string FREE_LICENSE_LABEL { get { return DravatiaManager.localizedStrings[188]; } private set { } }
        public static string YEAR_SUBSCRIPTION_LICENSE_LABEL { get { return DravatiaManager.localizedStrings[189]; } private set { } }
        public static string PRO_LICENSE_LABEL { get { return DravatiaManager.localizedStrings[190]; } private set { } }
        public static string UNVERIFIED_LICENSE_LABEL { get { return DravatiaManager.localizedStrings[191]; } private set { } }
        public static string PER_YEAR_LABEL { get { return DravatiaManager.localizedStrings[192]; } private set { } }
        public static string SIGN_TO_REDEEM_TEXT { get { return DravatiaManager.localizedStrings[193]; } private set { } }
        public static string SIGN_UP_LABEL { get { return DravatiaManager.localizedStrings[194]; } private set { } }
        /// <summary>
        /// ENTER_PROMOCODE_LABEL at 195 and REDEEM_PROMOCODE_LABEL at 196 are neighbours, while
        /// ERROR_INVALID_PROMOCODE sits earlier at 183.
        /// </summary>
        public static string ENTER_PROMOCODE_LABEL { get { return DravatiaManager.localizedStrings[195]; } private set { } }
        public static string REDEEM_PROMOCODE_LABEL { get { return DravatiaManager.localizedStrings[196]; } private set { } }
        public static string UPGRADE_LABEL { get { return DravatiaManager.localizedStrings[197]; } private set { } }
        public static string RENEW_LABEL { get { return DravatiaManager.localizedStrings[198]; } private set { } }
        public static string SUBSCRIBE_LABEL { get { return DravatiaManager.localizedStrings[199]; } private set { } }
        /// <summary>
        /// RESTORE_PURCHASES_LABEL at 200 is the last SubscriptionLabels slot; SubscriptionInfo
        /// follows at 201.
        /// </summary>
        public static string RESTORE_PURCHASES_LABEL { get { return DravatiaManager.localizedStrings[200]; } private set { } }
    }

    //=========================================================================
    public class SubscriptionInfo {
        /// <summary>
        /// SubscriptionInfo reads 201 to 209, nine entries. These texts come from the table like
        /// the labels, so what is shown about charges or renewal is only what each language table
        /// supplies at these slots.
        /// </summary>
        public static string UPGRADE_DESCRIPTION_TEXT { get { return DravatiaManager.localizedStrings[201]; } private set { } }
        public static string PRIVACY_POLICY_LABEL { get { return DravatiaManager.localizedStrings[202]; } private set { } }
        public static string CHARGING_TEXT { get { return DravatiaManager.localizedStrings[203]; } private set { } }
        public static string RENEW_TEXT { get { return DravatiaManager.localizedStrings[204]; } private set { } }
        public static string RENEW_CHARGE_TEXT { get { return DravatiaManager.localizedStrings[205]; } private set { } }
        public static string MANAGE_SUBSCRIPTION_TEXT { get { return DravatiaManager.localizedStrings[206]; } private set { } }
        public static string SUBSCRIBE_NEW { get { return DravatiaManager.localizedStrings[207]; } private set { } }
        /// <summary>
        /// The two platform-only messages at 208 and 209 are picked by the caller; this class does
        /// no platform check and returns either text on any platform.
        /// </summary>
        public static string IOS_ONLY { get { return DravatiaManager.localizedStrings[208]; } private set { } }
        public static string OSX_ONLY { get { return DravatiaManager.localizedStrings[209]; } private set { } }
    }

    //=========================================================================
    public class FileDialog {
        /// <summary>
        /// FileDialog takes slots 210 to 222, 13 entries, starting right after SubscriptionInfo's
        /// last slot 209.
        /// </summary>
        public static string OVERWRITE_PROJECT_TEXT { get { return DravatiaManager.localizedStrings[210]; } private set { } }
        public static string ADD_FOLDER_LABEL { get { return DravatiaManager.localizedStrings[211]; } private set { } }
        public static string DELETE_FOLDER_TEXT { get { return DravatiaManager.localizedStrings[212]; } private set { } }
        public static string CANNOT_DELETE_FOLDER_TEXT { get { return DravatiaManager.localizedStrings[213]; } private set { } }
        /// <summary>
        /// NO_FOLDER_SELECTED_TEXT at 214 and NO_FILE_SELECTED_TEXT at 215 are neighbours;
        /// Confirmation.NO_ITEM_SELECTED_TEXT at 171 is a third, separate slot.
        /// </summary>
        public static string NO_FOLDER_SELECTED_TEXT { get { return DravatiaManager.localizedStrings[214]; } private set { } }
        public static string NO_FILE_SELECTED_TEXT { get { return DravatiaManager.localizedStrings[215]; } private set { } }
        public static string CANNOT_EDIT_FOLDER_TEXT { get { return DravatiaManager.localizedStrings[216]; } private set { } }
        public static string FOLDERS_LABEL { get { return DravatiaManager.localizedStrings[217]; } private set { } }
        public static string PROJECTS_LABEL { get { return DravatiaManager.localizedStrings[218]; } private set { } }
        public static string ALL_PROJECTS_LABEL { get { return DravatiaManager.localizedStrings[219]; } private set { } }
        /// <summary>
        /// RENAME_FOLDER_LABEL at 220 is separate from the top-level RENAME_FILE_LABEL at 17 and
        /// RENAME_BOARD_LABEL at 27; ADD_FOLDER_LABEL at 211 and NEW_FOLDER_LABEL at 222 are
        /// likewise two entries.
        /// </summary>
        public static string RENAME_FOLDER_LABEL { get { return DravatiaManager.localizedStrings[220]; } private set { } }
        public static string INVALID_FOLDER_NAME_TEXT { get { return DravatiaManager.localizedStrings[221]; } private set { } }
        public static string NEW_FOLDER_LABEL { get { return DravatiaManager.localizedStrings[222]; } private set { } }
    }

    //=========================================================================
    public class Tutorial3D {
        /// <summary>
        /// Tutorial3D reads 223 to 227, five entries; ZOOM_OUT_LABEL at 224 and ZOOM_IN_LABEL at
        /// 225 are separate from the top-level ZOOM_LABEL at 55.
        /// </summary>
        public static string TUTORIAL_3D_TITLE { get { return DravatiaManager.localizedStrings[223]; } private set { } }
        public static string ZOOM_OUT_LABEL { get { return DravatiaManager.localizedStrings[224]; } private set { } }
        public static string ZOOM_IN_LABEL { get { return DravatiaManager.localizedStrings[225]; } private set { } }
        public static string ROTATE_LABEL { get { return DravatiaManager.localizedStrings[226]; } private set { } }
        public static string NAVIGATE_LABEL { get { return DravatiaManager.localizedStrings[227]; } private set { } }
    }

    //=========================================================================
    public class ShowInk {
        /// <summary>
        /// ShowInk holds eight entries, 228 to 235; the nested class name only sets the prefix
        /// callers write, and membership in a group has no effect on what a property returns.
        /// </summary>
        public static string SHOW_BALL_INK_TEXT { get { return DravatiaManager.localizedStrings[228]; } private set { } }
        public static string SHOW_HOME_TEAM_INK_TEXT { get { return DravatiaManager.localizedStrings[229]; } private set { } }
        public static string SHOW_AWAY_TEAM_INK_TEXT { get { return DravatiaManager.localizedStrings[230]; } private set { } }
        public static string USE_DIFFERENT_GK_APPEARENCE { get { return DravatiaManager.localizedStrings[231]; } private set { } }
        public static string DEFINE_BALL_POSSESSION_LABEL { get { return DravatiaManager.localizedStrings[232]; } private set { } }
        public static string REMOVE_WATERMARK { get { return DravatiaManager.localizedStrings[233]; } private set { } }
        public static string STAND_3D { get { return DravatiaManager.localizedStrings[234]; } private set { } }
        public static string REALISTIC_3D_EYE { get { return DravatiaManager.localizedStrings[235]; } private set { } }
    }

    //=========================================================================
    public class DemoMessenges {
        /// <summary>
        /// DemoMessenges reads 236 to 244. FULL_VERSION_APPSTORE_URL at 237 is taken from the
        /// language table like any caption, so each language table supplies its own value for it,
        /// and a short table throws here the same way.
        /// </summary>
        public static string UNAVAILABLE_GO_APPSTORE_TEXT { get { return DravatiaManager.localizedStrings[236]; } private set { } }
        public static string FULL_VERSION_APPSTORE_URL { get { return DravatiaManager.localizedStrings[237]; } private set { } }
        public static string MAX_TEAM_STORAGE_TEXT { get { return DravatiaManager.localizedStrings[238]; } private set { } }
        public static string MAX_BOARDS_TEXT { get { return DravatiaManager.localizedStrings[239]; } private set { } }
        public static string MAX_FRAMES_TEXT { get { return DravatiaManager.localizedStrings[240]; } private set { } }
        public static string MAX_PROJECTS_TEXT { get { return DravatiaManager.localizedStrings[241]; } private set { } }
        public static string SUBSCRIBE_TEXT { get { return DravatiaManager.localizedStrings[242]; } private set { } }
        /// <summary>
        /// LIMIT_EXPORT_REACHED at 243 and LIMIT_GENERIC_REACHED at 244 follow the four MAX_ texts
        /// at 238 to 241; this class holds none of the limits themselves, only the texts.
        /// </summary>
        public static string LIMIT_EXPORT_REACHED { get { return DravatiaManager.localizedStrings[243]; } private set { } }
        public static string LIMIT_GENERIC_REACHED { get { return DravatiaManager.localizedStrings[244]; } private set { } }
    }

    //=========================================================================
    public class WindowsLicense {
        /// <summary>
        /// WindowsLicense reads 245 to 250, six entries. Nothing here tests the platform: every
        /// property returns its text wherever the code runs.
        /// </summary>
        public static string LICENSE_EXPIRED_TEXT { get { return DravatiaManager.localizedStrings[245]; } private set { } }
        public static string LICENSE_NOT_ACTIVATED_TEXT { get { return DravatiaManager.localizedStrings[246]; } private set { } }
        public static string LICENSE_WARNING_TEXT { get { return DravatiaManager.localizedStrings[247]; } private set { } }
        public static string GENERAL_UPDATE_TEXT { get { return DravatiaManager.localizedStrings[248]; } private set { } }
        public static string DEMO_EXPIRED_TEXT { get { return DravatiaManager.localizedStrings[249]; } private set { } }
        public static string LICENSE_NOT_ACTIVATED_DEMO { get { return DravatiaManager.localizedStrings[250]; } private set { } }
    }

    //=========================================================================
    public class FileManagerSettings {
        /// <summary>
        /// FileManagerSettings reads 251 to 254. These four entries come from the language table as
        /// well, so every table must supply them at those slots, even where one language would hold
        /// the same value as another.
        /// </summary>
        public static string IMAGE_FORMATS { get { return DravatiaManager.localizedStrings[251]; } private set { } }
        public static string VIDEO_FORMATS { get { return DravatiaManager.localizedStrings[252]; } private set { } }
        public static string JPG_FORMATS { get { return DravatiaManager.localizedStrings[253]; } private set { } }
        public static string PDF_FORMATS { get { return DravatiaManager.localizedStrings[254]; } private set { } }
    }

    //=========================================================================
    public class Activities {
        /// <summary>
        /// Activities reads 255 to 261, seven entries; PERMISSION_CAMERA at 261 sits with the
        /// progress texts but is read like any other slot.
        /// </summary>
        public static string LOADING { get { return DravatiaManager.localizedStrings[255]; } private set { } }
        public static string SAVING { get { return DravatiaManager.localizedStrings[256]; } private set { } }
        public static string CREATING_PROJECT { get { return DravatiaManager.localizedStrings[257]; } private set { } }
        public static string WAIT { get { return DravatiaManager.localizedStrings[258]; } private set { } }
        public static string IMPORTING_TEAMS { get { return DravatiaManager.localizedStrings[259]; } private set { } }
        public static string EXPORTING { get { return DravatiaManager.localizedStrings[260]; } private set { } }
        public static string PERMISSION_CAMERA { get { return DravatiaManager.localizedStrings[261]; } private set { } }
    }

    //=========================================================================
    public class Export {
        /// <summary>
        /// Export reads 262 to 269, eight entries; each success or failure text is a fixed string
        /// from the table, with no file name or count joined in here.
        /// </summary>
        public static string VIDEO_FAILED_TEXT { get { return DravatiaManager.localizedStrings[262]; } private set { } }
        public static string VIDEO_SUCCESS_TEXT { get { return DravatiaManager.localizedStrings[263]; } private set { } }
        public static string IMAGE_SUCCESS_TEXT { get { return DravatiaManager.localizedStrings[264]; } private set { } }
        public static string IMAGE_SUCCESS_CAMERA_TEXT { get { return DravatiaManager.localizedStrings[265]; } private set { } }
        public static string TEAM_SUCCESS_TEXT { get { return DravatiaManager.localizedStrings[266]; } private set { } }
        public static string TEAM_FAILED_TEXT { get { return DravatiaManager.localizedStrings[267]; } private set { } }
        public static string DOCUMENT_SUCCESS_TEXT { get { return DravatiaManager.localizedStrings[268]; } private set { } }
        public static string DOCUMENT_ONEPERPAGE { get { return DravatiaManager.localizedStrings[269]; } private set { } }
    }

    //=========================================================================
    public class Import {
        /// <summary>
        /// Import reads 270 to 272. TEAM_SUCCESS_TEXT and TEAM_FAILED_TEXT repeat names used in
        /// Export, but they are distinct members: DravatiaText.Import.TEAM_SUCCESS_TEXT reads slot
        /// 271 while DravatiaText.Export.TEAM_SUCCESS_TEXT reads 266, so the nested class prefix
        /// decides which text a caller gets.
        /// </summary>
        public static string BOARD_SUCCESS_TEXT { get { return DravatiaManager.localizedStrings[270]; } private set { } }
        public static string TEAM_SUCCESS_TEXT { get { return DravatiaManager.localizedStrings[271]; } private set { } }
        public static string TEAM_FAILED_TEXT { get { return DravatiaManager.localizedStrings[272]; } private set { } }
    }

    //=========================================================================
    public class TPMessenges {
        /// <summary>
        /// TPMessenges reads 273 to 277, five entries; DEFAULT_VERSION_MESSAGE at 276 comes from
        /// the table like the rest.
        /// </summary>
        public static string ENJOYING_TP_TEXT { get { return DravatiaManager.localizedStrings[273]; } private set { } }
        public static string RATE_TEXT { get { return DravatiaManager.localizedStrings[274]; } private set { } }
        public static string REGISTER_NEW_FEATURES_TEXT { get { return DravatiaManager.localizedStrings[275]; } private set { } }
        public static string DEFAULT_VERSION_MESSAGE { get { return DravatiaManager.localizedStrings[276]; } private set { } }
        public static string EXPORT_3D_TIP { get { return DravatiaManager.localizedStrings[277]; } private set { } }
    }

    //=========================================================================
    public class SportsPositions{
        /// <summary>
        /// SportsPositions takes 278 to 325, 48 entries, the largest group. Slots follow the
        /// literals, not the sport: the soccer run at 278 to 283 is extended later at 319 to 324,
        /// and basketball entries sit both at 289 to 291 and at 317 to 318.
        /// </summary>
        public static string POSITIONS_SOCCER_GK  { get { return DravatiaManager.localizedStrings[278]; } private set { } }
        public static string POSITIONS_SOCCER_CB  { get { return DravatiaManager.localizedStrings[279]; } private set { } }
        public static string POSITIONS_SOCCER_SB  { get { return DravatiaManager.localizedStrings[280]; } private set { } }
        public static string POSITIONS_SOCCER_DM  { get { return DravatiaManager.localizedStrings[281]; } private set { } }
        public static string POSITIONS_SOCCER_OM  { get { return DravatiaManager.localizedStrings[282]; } private set { } }
        public static string POSITIONS_SOCCER_F   { get { return DravatiaManager.localizedStrings[283]; } private set { } }
        /// <summary>
        /// The five handball entries read 284 to 288 and the three basketball entries after them
        /// 289 to 291. Inserting a new text in the middle here would shift every later slot in the
        /// class and in every language table, so new entries keep existing slots only when they
        /// take literals after 433.
        /// </summary>
        public static string POSITIONS_HANDBALL_Goalkeeper { get { return DravatiaManager.localizedStrings[284]; } private set { } }
        public static string POSITIONS_HANDBALL_Far { get { return DravatiaManager.localizedStrings[285]; } private set { } }
        public static string POSITIONS_HANDBALL_Half { get { return DravatiaManager.localizedStrings[286]; } private set { } }
        public static string POSITIONS_HANDBALL_Center { get { return DravatiaManager.localizedStrings[287]; } private set { } }
        public static string POSITIONS_HANDBALL_Pivot { get { return DravatiaManager.localizedStrings[288]; } private set { } }
        public static string POSITIONS_BASKETBALL_Point_Guard { get { return DravatiaManager.localizedStrings[289]; } private set { } }
        public static string POSITIONS_BASKETBALL_Small_Forward { get { return DravatiaManager.localizedStrings[290]; } private set { } }
        public static string POSITIONS_BASKETBALL_Center { get { return DravatiaManager.localizedStrings[291]; } private set { } }
        /// <summary>
        /// The futsal entries read 292 to 295 and the hockey entries 296 to 298, each in its own
        /// slot.
        /// </summary>
        public static string POSITIONS_FUTSAL_Goalkeeper { get { return DravatiaManager.localizedStrings[292]; } private set { } }
        public static string POSITIONS_FUTSAL_Defender { get { return DravatiaManager.localizedStrings[293]; } private set { } }
        public static string POSITIONS_FUTSAL_Midfielder { get { return DravatiaManager.localizedStrings[294]; } private set { } }
        public static string POSITIONS_FUTSAL_Striker { get { return DravatiaManager.localizedStrings[295]; } private set { } }
        public static string POSITIONS_HOCKEY_Goalie { get { return DravatiaManager.localizedStrings[296]; } private set { } }
        public static string POSITIONS_HOCKEY_Defender { get { return DravatiaManager.localizedStrings[297]; } private set { } }
        public static string POSITIONS_HOCKEY_Forward { get { return DravatiaManager.localizedStrings[298]; } private set { } }
        /// <summary>
        /// The rugby entries take 13 slots, 299 to 311; the numbers in their names are part of the
        /// names only and are not used to compute the slot, which comes from each literal.
        /// </summary>
        public static string RUGBY_POSITION1 { get { return DravatiaManager.localizedStrings[299]; } private set { } }
        public static string RUGBY_POSITION2 { get { return DravatiaManager.localizedStrings[300]; } private set { } }
        public static string RUGBY_POSITION34 { get { return DravatiaManager.localizedStrings[301]; } private set { } }
        public static string RUGBY_POSITION56 { get { return DravatiaManager.localizedStrings[302]; } private set { } }
        public static string RUGBY_POSITION7 { get { return DravatiaManager.localizedStrings[303]; } private set { } }
        public static string RUGBY_POSITION8 { get { return DravatiaManager.localizedStrings[304]; } private set { } }
        public static string RUGBY_POSITION9 { get { return DravatiaManager.localizedStrings[305]; } private set { } }
        public static string RUGBY_POSITION10 { get { return DravatiaManager.localizedStrings[306]; } private set { } }
        public static string RUGBY_POSITION11 { get { return DravatiaManager.localizedStrings[307]; } private set { } }
        public static string RUGBY_POSITION12 { get { return DravatiaManager.localizedStrings[308]; } private set { } }
        public static string RUGBY_POSITION13 { get { return DravatiaManager.localizedStrings[309]; } private set { } }
        public static string RUGBY_POSITION14 { get { return DravatiaManager.localizedStrings[310]; } private set { } }
        public static string RUGBY_POSITION15 { get { return DravatiaManager.localizedStrings[311]; } private set { } }
        /// <summary>
        /// The volley entries take five slots, 312 to 316; as with rugby, the numbers in the names
        /// are not slot offsets.
        /// </summary>
        public static string VOLLEY_POSITION1 { get { return DravatiaManager.localizedStrings[312]; } private set { } }
        public static string VOLLEY_POSITION25 { get { return DravatiaManager.localizedStrings[313]; } private set { } }
        public static string VOLLEY_POSITION3 { get { return DravatiaManager.localizedStrings[314]; } private set { } }
        public static string VOLLEY_POSITION4 { get { return DravatiaManager.localizedStrings[315]; } private set { } }
        public static string VOLLEY_POSITION6 { get { return DravatiaManager.localizedStrings[316]; } private set { } }
        /// <summary>
        /// These two basketball entries at 317 and 318 come after the volley run, so the basketball
        /// texts are split across 289 to 291 and 317 to 318 in each language table.
        /// </summary>
        public static string POSITIONS_BASKETBALL_Shoot_Guard { get { return DravatiaManager.localizedStrings[317]; } private set { } }
        public static string POSITIONS_BASKETBALL_Power_Forward { get { return DravatiaManager.localizedStrings[318]; } private set { } }
        /// <summary>
        /// POSITIONS_SOCCER_RB reads 319 and POSITIONS_SOCCER_LB 320; the short forms in
        /// SportsPositionsAbbrev put SOCCER_LB first at 341 and SOCCER_RB at 342, so the two lists
        /// do not keep one order.
        /// </summary>
        public static string POSITIONS_SOCCER_RB  { get { return DravatiaManager.localizedStrings[319]; } private set { } }
        public static string POSITIONS_SOCCER_LB  { get { return DravatiaManager.localizedStrings[320]; } private set { } }
        public static string POSITIONS_SOCCER_LCB  { get { return DravatiaManager.localizedStrings[321]; } private set { } }
        public static string POSITIONS_SOCCER_RCB  { get { return DravatiaManager.localizedStrings[322]; } private set { } }
        public static string POSITIONS_SOCCER_WINGER  { get { return DravatiaManager.localizedStrings[323]; } private set { } }
        public static string POSITIONS_SOCCER_CM  { get { return DravatiaManager.localizedStrings[324]; } private set { } }
        /// <summary>
        /// POSITIONS_COACH at 325 is the last full position; the short forms start at 326.
        /// </summary>
        public static string POSITIONS_COACH    { get { return DravatiaManager.localizedStrings[325]; } private set { } }

    }

    //=========================================================================
    public class SportsPositionsAbbrev{
        /// <summary>
        /// SportsPositionsAbbrev takes 326 to 345, 20 entries. A full position and a short form are
        /// separate slots with no link in code, so changing slot 278 leaves slot 326 as it was. The
        /// first six soccer entries happen to sit 48 slots apart in both lists, 278 to 283 against
        /// 326 to 331, but later ones, such as the left back at 320 and 341, do not keep that
        /// spacing.
        /// </summary>
        public static string SOCCER_GOALKEEPER { get { return DravatiaManager.localizedStrings[326]; } private set { } }
        public static string SOCCER_CENTER_BACK { get { return DravatiaManager.localizedStrings[327]; } private set { } }
        public static string SOCCER_SIDE_BACK { get { return DravatiaManager.localizedStrings[328]; } private set { } }
        public static string SOCCER_DEF_MID { get { return DravatiaManager.localizedStrings[329]; } private set { } }
        public static string SOCCER_OFF_MID { get { return DravatiaManager.localizedStrings[330]; } private set { } }
        public static string SOCCER_FORWARD { get { return DravatiaManager.localizedStrings[331]; } private set { } }
        /// <summary>
        /// The futsal short forms at 332 to 335 and the basketball short forms at 336 to 340 come
        /// as two runs; here all five basketball entries sit together, unlike in the full list.
        /// </summary>
        public static string FUTSAL_GOALKEEPER { get { return DravatiaManager.localizedStrings[332]; } private set { } }
        public static string FUTSAL_DEFENDER { get { return DravatiaManager.localizedStrings[333]; } private set { } }
        public static string FUTSAL_WING { get { return DravatiaManager.localizedStrings[334]; } private set { } }
        public static string FUTSAL_PIVOT { get { return DravatiaManager.localizedStrings[335]; } private set { } }
        public static string BASKET_POINT_GUARD { get { return DravatiaManager.localizedStrings[336]; } private set { } }
        public static string BASKET_SHOOT_GUARD { get { return DravatiaManager.localizedStrings[337]; } private set { } }
        public static string BASKET_SMALL_FORWARD { get { return DravatiaManager.localizedStrings[338]; } private set { } }
        public static string BASKET_POWER_FORWARD { get { return DravatiaManager.localizedStrings[339]; } private set { } }
        public static string BASKET_CENTER { get { return DravatiaManager.localizedStrings[340]; } private set { } }
        public static string SOCCER_LB { get { return DravatiaManager.localizedStrings[341]; } private set { } }
        public static string SOCCER_RB { get { return DravatiaManager.localizedStrings[342]; } private set { } }
        public static string SOCCER_W { get { return DravatiaManager.localizedStrings[343]; } private set { } }
        public static string SOCCER_CM { get { return DravatiaManager.localizedStrings[344]; } private set { } }
        /// <summary>
        /// COACH_C at 345 is the last short form; FILE_DEFINES follows at 346.
        /// </summary>
        public static string COACH_C { get { return DravatiaManager.localizedStrings[345]; } private set { } }
    }

    //=========================================================================
    public class FILE_DEFINES{
        /// <summary>
        /// FILE_DEFINES holds one entry, slot 346. TAXONOMY_LIST_FILE is read from the language
        /// table like any caption, so whatever each language table holds at 346 is what callers
        /// get.
        /// </summary>
        public static string TAXONOMY_LIST_FILE { get { return DravatiaManager.localizedStrings[346]; } private set { } }
    }

    //=========================================================================
    public class TPedia{
        /// <summary>
        /// TPedia reads 347 to 357, eleven entries. SERVER_ADDRESS, SIGNAL_ADDRESS and the account
        /// entries are table lookups like the rest, so every language table has to carry an entry
        /// at each of these slots for the reads to succeed.
        /// </summary>
        public static string SERVER_ADDRESS { get { return DravatiaManager.localizedStrings[347]; } private set { } }
        public static string RESET { get { return DravatiaManager.localizedStrings[348]; } private set { } }
        public static string SIGNAL_ADDRESS { get { return DravatiaManager.localizedStrings[349]; } private set { } }
        public static string PROJECTS_DATABASE { get { return DravatiaManager.localizedStrings[350]; } private set { } }
        public static string FTP_ACCOUNT { get { return DravatiaManager.localizedStrings[351]; } private set { } }
        public static string FTP_PASSWORD { get { return DravatiaManager.localizedStrings[352]; } private set { } }
        public static string TPEDIA_ACCOUNT { get { return DravatiaManager.localizedStrings[353]; } private set { } }
        /// <summary>
        /// TPEDIA_UPLOADING, TPEDIA_COMPLETING, TPEDIA_FAILED and TPEDIA_SUCCESS read 354 to 357;
        /// they are status texts only, and no upload state is kept here.
        /// </summary>
        public static string TPEDIA_UPLOADING { get { return DravatiaManager.localizedStrings[354]; } private set { } }
        public static string TPEDIA_COMPLETING { get { return DravatiaManager.localizedStrings[355]; } private set { } }
        public static string TPEDIA_FAILED { get { return DravatiaManager.localizedStrings[356]; } private set { } }
        public static string TPEDIA_SUCCESS { get { return DravatiaManager.localizedStrings[357]; } private set { } }
    }

    //=========================================================================
    public class NotesDialog{
        /// <summary>
        /// NotesDialog reads 358 to 362, five entries, placed directly after TPedia's last slot
        /// 357.
        /// </summary>
        public static string FOUR_CORNERS { get { return DravatiaManager.localizedStrings[358]; } private set { } }
        public static string TECHNICAL { get { return DravatiaManager.localizedStrings[359]; } private set { } }
        public static string PHYSICAL { get { return DravatiaManager.localizedStrings[360]; } private set { } }
        public static string SOCIAL { get { return DravatiaManager.localizedStrings[361]; } private set { } }
        public static string PSYCHOLOGICAL { get { return DravatiaManager.localizedStrings[362]; } private set { } }
    }

    //=========================================================================
    public class Repositories {
        /// <summary>
        /// Repositories takes 363 to 404, 42 entries. REPOSITORIES_LABEL at 363 and
        /// REPOSITORY_LABEL at 371 are separate slots despite their near-identical names.
        /// </summary>
        public static string REPOSITORIES_LABEL { get { return DravatiaManager.localizedStrings[363]; } private set { } }
        public static string ADD_FROM_FILE { get { return DravatiaManager.localizedStrings[364]; } private set { } }
        public static string ADD_MANUALLY { get { return DravatiaManager.localizedStrings[365]; } private set { } }
        public static string SHARE_POST { get { return DravatiaManager.localizedStrings[366]; } private set { } }
        public static string GET_POSTS { get { return DravatiaManager.localizedStrings[367]; } private set { } }
        public static string FILE_SYNC { get { return DravatiaManager.localizedStrings[368]; } private set { } }
        public static string GO_TO_SITE { get { return DravatiaManager.localizedStrings[369]; } private set { } }
        public static string REMOVE { get { return DravatiaManager.localizedStrings[370]; } private set { } }
        public static string REPOSITORY_LABEL { get { return DravatiaManager.localizedStrings[371]; } private set { } }
        public static string HOST_LABEL { get { return DravatiaManager.localizedStrings[372]; } private set { } }
        public static string BASE_PATH { get { return DravatiaManager.localizedStrings[373]; } private set { } }
        public static string SUPPORT_SITE { get { return DravatiaManager.localizedStrings[374]; } private set { } }
        public static string SUPPORTS_LABEL { get { return DravatiaManager.localizedStrings[375]; } private set { } }
        public static string AUTH_METHOD { get { return DravatiaManager.localizedStrings[376]; } private set { } }
        /// <summary>
        /// SECRET_KEY, AUTH_URL and TOKEN_URL at 377 to 379 are read from the language table in the
        /// same way; this class stores no value of its own for them.
        /// </summary>
        public static string SECRET_KEY { get { return DravatiaManager.localizedStrings[377]; } private set { } }
        public static string AUTH_URL { get { return DravatiaManager.localizedStrings[378]; } private set { } }
        public static string TOKEN_URL { get { return DravatiaManager.localizedStrings[379]; } private set { } }
        public static string ADD_NAME_SHORT { get { return DravatiaManager.localizedStrings[380]; } private set { } }
        public static string AUTH_LABEL { get { return DravatiaManager.localizedStrings[381]; } private set { } }
        public static string OPTIONAL_LABEL { get { return DravatiaManager.localizedStrings[382]; } private set { } }
        /// <summary>
        /// The three support entries at 383 to 385 and the two auth entries at 386 and 387 are
        /// separate texts; which one applies is chosen by the caller, not here.
        /// </summary>
        public static string SUPPORT_CONTENT_SHARE { get { return DravatiaManager.localizedStrings[383]; } private set { } }
        public static string SUPPORT_FILE_HOST { get { return DravatiaManager.localizedStrings[384]; } private set { } }
        public static string SUPPORT_BOTH { get { return DravatiaManager.localizedStrings[385]; } private set { } }
        public static string AUTH_BASIC { get { return DravatiaManager.localizedStrings[386]; } private set { } }
        public static string AUTH_OAUTH2 { get { return DravatiaManager.localizedStrings[387]; } private set { } }
        public static string SUB_REPOSITORY_ID { get { return DravatiaManager.localizedStrings[388]; } private set { } }
        public static string ADD_FROM_URL{ get { return DravatiaManager.localizedStrings[389]; } private set { } }
        public static string ENTER_URL{ get { return DravatiaManager.localizedStrings[390]; } private set { } }
        public static string INVALID_PROFILE{ get { return DravatiaManager.localizedStrings[391]; } private set { } }
        /// <summary>
        /// The error entries at 392 to 396 and ERROR_UNKNOWN at 397 are fixed texts; the numbers in
        /// their names are part of the names and are not looked up or matched by this class.
        /// </summary>
        public static string ERROR_400{ get { return DravatiaManager.localizedStrings[392]; } private set { } }
        public static string ERROR_401{ get { return DravatiaManager.localizedStrings[393]; } private set { } }
        public static string ERROR_403{ get { return DravatiaManager.localizedStrings[394]; } private set { } }
        public static string ERROR_500{ get { return DravatiaManager.localizedStrings[395]; } private set { } }
        public static string ERROR_503{ get { return DravatiaManager.localizedStrings[396]; } private set { } }
        public static string ERROR_UNKNOWN{ get { return DravatiaManager.localizedStrings[397]; } private set { } }
        public static string PROJECT_NAME{ get { return DravatiaManager.localizedStrings[398]; } private set { } }
        /// <summary>
        /// DATE_FORMAT at 399 and DATE_FORMAT_EN at 400 are two slots; each getter returns the
        /// stored string unchanged, so if a caller uses one as a format pattern, the pattern is
        /// exactly what that language table holds.
        /// </summary>
        public static string DATE_FORMAT{ get { return DravatiaManager.localizedStrings[399]; } private set { } }
        public static string DATE_FORMAT_EN{ get { return DravatiaManager.localizedStrings[400]; } private set { } }        
        public static string POST_TYPE{ get { return DravatiaManager.localizedStrings[401]; } private set { } }
        /// <summary>
        /// ATTAH_PROJECT at 402 and the two type entries at 403 and 404 are the last three
        /// Repositories slots; DialogLabels picks up at 405.
        /// </summary>
        public static string ATTAH_PROJECT{ get { return DravatiaManager.localizedStrings[402]; } private set { } }
        public static string TYPE_POST{ get { return DravatiaManager.localizedStrings[403]; } private set { } }
        public static string TYPE_SESSION{ get { return DravatiaManager.localizedStrings[404]; } private set { } }
    };

    //=========================================================================
    public class DialogLabels{
        /// <summary>
        /// DialogLabels takes 405 to 433, 29 entries, the final group. SKIN_TONE, DARK_TONE and
        /// LIGHT_TONE read 405 to 407.
        /// </summary>
        public static string SKIN_TONE { get { return DravatiaManager.localizedStrings[405]; } private set { } }
        public static string DARK_TONE { get { return DravatiaManager.localizedStrings[406]; } private set { } }
        public static string LIGHT_TONE { get { return DravatiaManager.localizedStrings[407]; } private set { } }
        public static string SETTINGS_HIDE_GOALS { get { return DravatiaManager.localizedStrings[408]; } private set { } }
        /// <summary>
        /// EIGHT_BIT_MODE at 409 and EIGHT_BIT_PERMISSION at 410 are separate slots;
        /// NEWFEATURE_TITLE and NEWFEATURE_8B further down read 430 and 431.
        /// </summary>
        public static string EIGHT_BIT_MODE { get { return DravatiaManager.localizedStrings[409]; } private set { } }
        public static string EIGHT_BIT_PERMISSION { get { return DravatiaManager.localizedStrings[410]; } private set { } }
        public static string MAC_REDUCE_CONSUMPTION { get { return DravatiaManager.localizedStrings[411]; } private set { } }
        /// <summary>
        /// The settings entries at 412 to 416 and the export quality entries at 417 to 423 return
        /// text only; no setting value, frame rate or quality level is read or stored here.
        /// </summary>
        public static string SETTINGS_ANTIALIASING { get { return DravatiaManager.localizedStrings[412]; } private set { } }
        public static string SETTINGS_MAX_FPS { get { return DravatiaManager.localizedStrings[413]; } private set { } }
        public static string SETTINGS_VSYNC { get { return DravatiaManager.localizedStrings[414]; } private set { } }
        public static string SETTINGS_SHADOW { get { return DravatiaManager.localizedStrings[415]; } private set { } }
        public static string SETTINGS_QUALITY_SETTINGS { get { return DravatiaManager.localizedStrings[416]; } private set { } }
        public static string EXPORT_QUALITY_VIDEO2D { get { return DravatiaManager.localizedStrings[417]; } private set { } }
        public static string EXPORT_QUALITY_VIDEO3D { get { return DravatiaManager.localizedStrings[418]; } private set { } }
        public static string EXPORT_QUALITY_VERTICALVIDEO { get { return DravatiaManager.localizedStrings[419]; } private set { } }
        public static string EXPORT_QUALITY_IMAGE { get { return DravatiaManager.localizedStrings[420]; } private set { } }
        public static string EXPORT_QUALITY_DOCUMENT { get { return DravatiaManager.localizedStrings[421]; } private set { } }
        public static string EXPORT_QUALITY_DESC { get { return DravatiaManager.localizedStrings[422]; } private set { } }
        public static string EXPORT_JPEG_QUALITY { get { return DravatiaManager.localizedStrings[423]; } private set { } }
        /// <summary>
        /// The five 3D settings entries read 424 to 428; any units or numbers shown with them do
        /// not come from this class.
        /// </summary>
        public static string SETTINGS_3D_MAX_PLAYER_SPEED { get { return DravatiaManager.localizedStrings[424]; } private set { } }
        public static string SETTINGS_3D_MAX_BALL_SPEED { get { return DravatiaManager.localizedStrings[425]; } private set { } }
        public static string SETTINGS_3D_MIN_FRAME_TIME { get { return DravatiaManager.localizedStrings[426]; } private set { } }
        public static string SETTINGS_3D_GRAVITY { get { return DravatiaManager.localizedStrings[427]; } private set { } }
        public static string SETTINGS_3D_BALL_MAX_HEIGHT { get { return DravatiaManager.localizedStrings[428]; } private set { } }
        /// <summary>
        /// RETURN_SOLNEVAN at 429 is read the same way as its neighbours, from its literal slot.
        /// </summary>
        public static string RETURN_SOLNEVAN { get { return DravatiaManager.localizedStrings[429]; } private set { } }
        public static string NEWFEATURE_TITLE { get { return DravatiaManager.localizedStrings[430]; } private set { } }
        public static string NEWFEATURE_8B { get { return DravatiaManager.localizedStrings[431]; } private set { } }
        public static string SETTINGS_BALL_PATH_DASHED { get { return DravatiaManager.localizedStrings[432]; } private set { } }
        /// <summary>
        /// SETTINS_DISABLE_INK_DPI at 433 is the highest slot, which is why each language table
        /// needs at least 434 entries; with exactly 433, slots 0 to 432 exist,
        /// SETTINGS_BALL_PATH_DASHED at 432 reads fine and this property throws. A new text added
        /// after it would take 434 and raise that minimum to 435.
        /// </summary>
        public static string SETTINS_DISABLE_INK_DPI { get { return DravatiaManager.localizedStrings[433]; } private set { } }

    }
}
