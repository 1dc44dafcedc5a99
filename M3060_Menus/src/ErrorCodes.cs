using System;

namespace M3060_Menus
{
    /// <summary>
    /// Error log codes of the configuration file handling in ConfigSettings. Stored in
    /// ErrorLog.Code.
    /// </summary>
    public enum EVENT_CODE
    {
        XML_PARSING = 20100,
        ENUM_ITEM_NOT_FOUND = 20101,
        CONFIG_ERROR = 20102,
        CONFIG_FILE_ERROR = 20103,
        CONFIG_CLASS_NOT_FOUND = 20104,
        CONFIG_NODE_NOT_FOUND = 20105,
        XML_UNKNOWN_ATTRIBUTE = 20106,
        XML_NODE_NOT_FOUND = 20107,
        XML_UNKNOWN_TYPE = 20108
    }

    /// <summary>
    /// Error log codes of the flash files and the option card in Persist.
    /// </summary>
    public enum Errors
    {
        OPTION_CARD_READ_ERROR = 20200,
        GLOBAL_SAVE_FILE_READ_WRITE_ERROR = 20201,
        CALIBRATION_READ_ERROR = 20202
    }
}
