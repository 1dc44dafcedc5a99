using System;
using System.Collections.Generic;

namespace M3060_Menus
{
    /// <summary>
    /// One entry of the menu tree: a submenu (Items), a setting (ConfigObject and ConfigMember, the
    /// names ConfigSettings' lookups take) or a command. Tag names the entry in
    /// MenuDependencies.xml; hidden entries (IsVisible false) are not listed.
    /// </summary>
    public class clsMenu
    {
        public enum MENU_ACCESS_LEVEL
        {
            NONE,
            USER,
            DIAGNOSTIC,
            FACTORY
        }

        public string Caption { get; set; }
        public string Tag { get; set; }
        public string ConfigObject { get; set; }
        public string ConfigMember { get; set; }
        public List<clsMenu> Items { get; set; }
        public bool IsVisible { get; set; }
        public Action Command { get; set; }

        /// <summary>
        /// A submenu of the given items.
        /// </summary>
        public clsMenu(string caption, params clsMenu[] items)
        {
            Caption = caption;
            Tag = caption;
            Items = new List<clsMenu>(items);
            IsVisible = true;
        }

        /// <summary>
        /// A command.
        /// </summary>
        public clsMenu(string caption, Action command)
        {
            Caption = caption;
            Tag = caption;
            Command = command;
            IsVisible = true;
        }

        /// <summary>
        /// A setting: member_name is a private field of the ConfigSettings field object_name.
        /// </summary>
        public clsMenu(string caption, string tag, string object_name, string member_name)
        {
            Caption = caption;
            Tag = tag;
            ConfigObject = object_name;
            ConfigMember = member_name;
            IsVisible = true;
        }
    }
}
