/*
 * Holds the fixed Guid keys that mark the strokes' extended properties in saved ink.
 */
using System;

namespace TaldeLin.Prancheta.TPInk
{
    /// <summary>
    /// Ids of the strokes' extended properties. They are saved with the ink, so a value must never change.
    /// </summary>
    public static class InkDefines
    {
        /// <summary>
        /// These are static readonly fields because C# allows no Guid constants, so each value is
        /// parsed from its string once, by the class's static initializer.
        /// </summary>
        public static readonly Guid ARROW_LINE_GUID = new Guid("316221bc-d0f1-48ec-acad-1297979bd317");
        public static readonly Guid ARROW_POINT_GUID = new Guid("82afbc57-2e90-457c-b621-0d6415b01c1c");
        /// <summary>
        /// A Guid read back from saved ink matches a field here only if all 16 of its bytes agree,
        /// so changing even one digit of these strings breaks the match for every ink saved before.
        /// </summary>
        public static readonly Guid ARROW_OLD_STROKEID = new Guid("49ea38a8-05e9-4289-ba9f-3d1306b9179b");
        public static readonly Guid STROKE_DASHED_REFERENCE = new Guid("a50f8f83-76bc-40ea-bd57-a41a2f07cfd0");
        public static readonly Guid STROKE_DASHED_LINKEDLIST = new Guid("8f90c019-d3c9-43a5-a807-febdff5e2f2c");
        public static readonly Guid STROKE_DASHED_LINKTOREFERENCE = new Guid("9f435c47-f6b7-418b-b570-75b84b351588");
        public static readonly Guid STROKE_ASSOCIATED_PATH = new Guid("e288fdbe-b198-4936-8a36-aea92bff8751");
        public static readonly Guid STROKE_MODIFIED_PATH = new Guid("81571fe7-36fd-4a3d-ac75-97debeca5898");
        public static readonly Guid STROKE_MODIFIED_PATH_LINK_TO_MODIFIED = new Guid("2e4e783a-908b-4284-a65d-9efb03402577");
        public static readonly Guid STROKE_SINE = new Guid("20b29732-8523-4df7-9c2b-9e86f26e300d");
        public static readonly Guid STROKE_SCREEN = new Guid("f7aa14bc-5b61-424c-b2e7-3258f1083ccc");
        public static readonly Guid DOUBLE_LINE = new Guid("469815b8-f7f9-485b-ba5e-4481d6d5d0b4");
        public static readonly Guid STROKE_SHADED_CIRCLE = new Guid("342f8044-0bd3-4811-9f1d-ef21c2744e66");
        public static readonly Guid STROKE_SHADED_RECT = new Guid("32c60cf4-9c19-4840-a330-9e6cfad2e634");
        public static readonly Guid AUX_FRAME_NUM = new Guid("39cca178-2bd6-4728-8522-68da554da45c");
    }
}
