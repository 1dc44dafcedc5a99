using System;

namespace M3060_Menus
{
    /// <summary>
    /// Documentation attributes on the members of ConfigSettings.APP_SELECTION. They carry text
    /// only; nothing reads them at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnglishEnumAttribute : Attribute
    {
        public string FriendlyName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class DescriptionEnumAttribute : Attribute
    {
        public string Tag { get; set; }
        public string Description { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PurposeEnumAttribute : Attribute
    {
        public string Need { get; set; }
        public string Benefit { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class UsageInstructionEnumAttribute : Attribute
    {
        public string Step { get; set; }
        public string Description { get; set; }
    }
}
