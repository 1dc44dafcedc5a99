/*
 * Loads a table of rules from an XML file beside the executable and uses it to show or hide menu
 * items and write settings when a menu parameter takes a given value. LoadMenuDependencies parses
 * the file into m_MenuDependencies, one MenuDependency per child of the root. UpdateDependencies
 * runs the matching rules after one parameter changes. ApplyDependencies re-applies only the
 * visibility part of the rules against the values already stored in the config. Both find menus
 * with the same recursive depth-first search by Tag over the clsMenu tree, and failures are
 * written to the error log rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;

using M3060.Controls;
using M3060_Menus;

namespace M3060_Menus
{
    /// <summary>
    /// Holds the parsed rules. LoadMenuDependencies must run first; otherwise both apply methods
    /// find an empty list and change nothing.
    /// </summary>
    public class MenuDependencies
    {
        /// <summary>
        /// Begins with a backslash because Path.GetDirectoryName returns the folder without a
        /// trailing separator, and the two are joined by plain concatenation.
        /// </summary>
        private const string MENU_DEPEND_XML = "\\MenuDependencies.xml";

        /// <summary>
        /// Filled by ProcessDependencyNodes in file order and never cleared here, so each call to
        /// LoadMenuDependencies appends another copy of the rules. Rules are not merged: two
        /// entries with the same ID and VALUE both run.
        /// </summary>
        public List<MenuDependency> m_MenuDependencies;

        /// <summary>
        /// One setting to write when a rule fires. Both fields start empty, so an element without
        /// ID or VALUE leaves an empty string in its place.
        /// </summary>
        public class AffectedProperty
        {
            public string m_ParameterID; /// table = SETTINGS, column = <from ID>
            public string m_Value;    /// new value

            public AffectedProperty()
            {
                m_ParameterID = "";
                m_Value = "";
            }
        }

        /// <summary>
        /// One menu to show or hide when a rule fires. m_Visible starts true, so an entry with no
        /// VISIBLE attribute, or one whose value fails to parse, makes the menu visible.
        /// </summary>
        public class AffectedMenu
        {
            public string m_MenuID; /// Menu Tag
            public bool m_Visible;  /// true = visible

            public AffectedMenu()
            {
                m_MenuID = "";
                m_Visible = true;
            }
        }

        /// <summary>
        /// A rule fires when the menu whose Tag equals m_EditedParameter holds exactly
        /// m_EditedValue. The comparison is a case-sensitive string equality; when it matches, the
        /// listed menus and properties are updated.
        /// </summary>
        public class MenuDependency
        {
            public string m_EditedParameter;    /// ID of edited parameter
            public string m_EditedValue;        /// target value of edited parameter
            public List<AffectedProperty>m_AffectedProperties; /// set these properties
            public List<AffectedMenu>m_AffectedMenus; /// hide/show these menus

            public MenuDependency()
            {
                m_EditedParameter = "";
                m_EditedValue = "";
                m_AffectedProperties = new List<AffectedProperty>();
                m_AffectedMenus = new List<AffectedMenu>();
            }
        }

        public MenuDependencies()
        {
            m_MenuDependencies = new List<MenuDependency>();
        }

        /****************************************************************************/
        private void ProcessDependencyNodes(System.Xml.XmlNode node)
        {
            // Turns one child of the root into a MenuDependency. The element's own name is not
            // checked, and a node with no attributes is skipped together with all its children.
            // The whole parse sits inside this try, so a failure part way through drops only this
            // rule, while rules already in the list stay.
            try
            {
                if(node.Attributes != null && node.Attributes.Count > 0)
                {
                    MenuDependency new_dependency = new MenuDependency();

                    // Unknown attributes are logged, but the rule is still kept; a missing ID or
                    // VALUE stays empty.
                    foreach(System.Xml.XmlAttribute attr in node.Attributes)
                    {
                        switch(attr.Name)
                        {
                            case "ID":
                                new_dependency.m_EditedParameter = attr.Value;
                                break;
                            case "VALUE":
                                new_dependency.m_EditedValue = attr.Value;
                                break;
                            default:
                                M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_NODE,
                                    M3060Database.ERROR_SEVERITY.ERROR,
                                    "Invalid Dependency Node Attrribute Name - " + attr.Name);
                                break;
                        }
                    }

                    foreach (System.Xml.XmlNode childnode in node.ChildNodes)
                    {
                        // Node comment is not parsed/displayed.
                        if (childnode.NodeType != System.Xml.XmlNodeType.Comment)
                        {
                            // Child names are matched exactly, case included. Any other
                            // non-comment child is logged and its contents ignored.
                            if (childnode.Name == "AFFECTED_PARAMETERS")
                            {
                                foreach (System.Xml.XmlNode affectednode in childnode.ChildNodes)
                                {
                                    // Attributes is null for non-element nodes such as comments
                                    // and text, so those are skipped. An element with no
                                    // attributes still passes and adds an entry with an empty ID.
                                    if (affectednode.Attributes != null)
                                    {
                                        AffectedProperty affected_property = new AffectedProperty();

                                        foreach (System.Xml.XmlAttribute attr in affectednode.Attributes)
                                        {
                                            switch (attr.Name)
                                            {
                                                case "ID":
                                                    affected_property.m_ParameterID = attr.Value;
                                                    break;
                                                case "VALUE":
                                                    affected_property.m_Value = attr.Value;
                                                    break;
                                                default:
                                                    M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_AFFECTEDPROP,
                                                        M3060Database.ERROR_SEVERITY.ERROR,
                                                        "Invalid AffectedProperty Attrribute Name - " + attr.Name);
                                                    break;
                                            }
                                        }

                                        // Entries keep file order. When two entries name the same
                                        // ID, UpdateDependencies writes both, and the later one
                                        // ends up stored.
                                        new_dependency.m_AffectedProperties.Add(affected_property);
                                    }
                                }
                            }
                            else if (childnode.Name == "AFFECTED_MENUS")
                            {
                                foreach (System.Xml.XmlNode affectednode in childnode.ChildNodes)
                                {
                                    if (affectednode.Attributes != null)
                                    {
                                        AffectedMenu affected_menu = new AffectedMenu();

                                        foreach (System.Xml.XmlAttribute attr in affectednode.Attributes)
                                        {
                                            switch (attr.Name)
                                            {
                                                case "ID":
                                                    affected_menu.m_MenuID = attr.Value;
                                                    break;
                                                case "VISIBLE":
                                                    try
                                                    {
                                                        // Convert.ToBoolean accepts only "True" or "False"
                                                        // in any letter case. Values such as "1" or "yes"
                                                        // throw FormatException, which is logged below while
                                                        // m_Visible keeps its default of true.
                                                        affected_menu.m_Visible = Convert.ToBoolean(attr.Value);
                                                    }
                                                    catch (Exception)
                                                    {
                                                        M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_AFFECTEDMENU,
                                                            M3060Database.ERROR_SEVERITY.ERROR,
                                                            "Invalid AffectedMenu visible attribute - " + attr.Value);
                                                    }
                                                    break;
                                                default:
                                                    M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_AFFECTEDMENU,
                                                        M3060Database.ERROR_SEVERITY.ERROR,
                                                        "Invalid AffectedMenu visible attribute - " + attr.Value);
                                                    break;
                                            }
                                        }

                                        new_dependency.m_AffectedMenus.Add(affected_menu);
                                    }
                                }
                            }
                            else
                            {
                                M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_AFFECTEDMENU,
                                    M3060Database.ERROR_SEVERITY.ERROR,
                                    "Invalid Menu Dependency Child Node Name - " + childnode.Name);
                            }
                        }
                    }

                    // Added only after every child has been read, so a partly parsed rule never
                    // enters the list.
                    m_MenuDependencies.Add(new_dependency);
                }
            }
            catch(Exception ex)
            {
                M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_NODE,
                    M3060Database.ERROR_SEVERITY.ERROR,
                    "ProcessDependencyNodes - " + ex.ToString());
            }
        }


        /****************************************************************************/
        public void LoadMenuDependencies()
        {
            /// NOTES: the xml file is expected to have two elements and nothing more:
            /// 1) Root element: Dependencies
            /// 2) Children elements: DEPENDENCY
            /// The children DEPENDENCY element has 2 child elements:
            /// 1) AFFECTED_PARAMETERS
            /// 2) AFFECTED_MENUS
            XmlDocument xmlDoc;
            // Declared outside the try so the catch block can close it when loading fails after it
            // was opened.
            XmlTextReader reader = null;
            M3060.Controls.MsgBox msg_box;

            try
            {
                xmlDoc = new XmlDocument();
        
                // The folder comes from the first module of the running assembly, so the file is
                // looked up next to the executable rather than in the current directory.
                string exe = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                string path = Path.GetDirectoryName(exe);
                
                reader = new XmlTextReader(path + MENU_DEPEND_XML);
                // Tells the reader to return no white space nodes, so indentation does not appear
                // among ChildNodes as extra children.
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // With no resolver, the reader does not fetch any external DTD or entity the file
                // refers to.
                reader.XmlResolver = null;

                xmlDoc.Load(reader);
                // LastChild is the root element when the XML declaration and any comments come
                // before it. A comment placed after the root would be picked instead and then fail
                // the name check below.
                System.Xml.XmlNode node = xmlDoc.LastChild; /// get root element string

                // Root node name should match Dependencies
                if ("Dependencies" == node.Name && node.HasChildNodes)
                {
                    // Process the the child nodes
                    foreach (System.Xml.XmlNode childnode in node.ChildNodes)
                    {
                        // Node comment is not parsed/displayed.
                        if (childnode.NodeType != System.Xml.XmlNodeType.Comment)
                        {
                            // Errors inside ProcessDependencyNodes are caught and logged there and
                            // do not reach the catch below, so the load still counts as
                            // successful.
                            ProcessDependencyNodes(childnode); /// depends on if we allow other parents other than the root node.
                        }
                    }
                }
                else /// file is corrupted! display error indefinitely
                {
                    // Reached when the root is not named exactly Dependencies or has no children.
                    // The list stays as it was, so nothing new is applied.
                    M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_CONSTRUCTOR, 
                        M3060Database.ERROR_SEVERITY.CRITICAL, 
                        "Invalid menu dependency file");

                    msg_box = new M3060.Controls.MsgBox();
                    msg_box.Init("Invalid file",
                        M3060.Controls.MsgBox.MsgBoxButtons.OK,
                        M3060.Controls.MsgBox.MsgBoxIconEnumerations.Error,
                        "Invalid menu dependency file",
                        M3060.Controls.MsgBox.MSG_DISPLAY_NO_TIMEOUT);
                    // ShowDialog blocks this thread until the user dismisses the box.
                    msg_box.ShowDialog();
                    msg_box.Dispose();
                    msg_box = null;
                }

                // Closed here on the normal path; the catch closes it when an exception skips this
                // line.
                reader.Close();
            }
            catch (Exception ex)
            {
                // Covers a missing or malformed file and any other failure in the steps above, and
                // shows the same error box as the bad-root branch.
                M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_CONSTRUCTOR,
                    M3060Database.ERROR_SEVERITY.ERROR,
                    "LoadMenuDependencies - " + ex.ToString());
                if (reader != null)
                {
                    reader.Close();
                }

                msg_box = new M3060.Controls.MsgBox();
                msg_box.Init("Invalid file",
                    M3060.Controls.MsgBox.MsgBoxButtons.OK,
                    M3060.Controls.MsgBox.MsgBoxIconEnumerations.Error,
                    "Invalid menu dependency file",
                    M3060.Controls.MsgBox.MSG_DISPLAY_NO_TIMEOUT);
                msg_box.ShowDialog();
                msg_box.Dispose();
                msg_box = null;
            }
        }


        /// <summary>
        /// Given the ID, look thru menu_items (look thru every clsMenu object's ConfigObject property of a list)
        /// and find it. Then look up the item value thru config object value.
        /// </summary>
        private bool FindMenuItem(ConfigSettings config, List<clsMenu> menu_items, string id, ref string item_value)
        {
            // Searches depth-first in list order. A menu whose Tag matches is taken and its
            // sub-menus are not searched; otherwise its Items are searched before its later
            // siblings. Only the first match is read, and item_value is written only on a match,
            // so the caller's variable is untouched when nothing is found.
            bool found = false;

            foreach (clsMenu menu_item in menu_items)
            {
                if (menu_item.Tag == id)
                {
                    // The value comes from config through the menu's ConfigObject and
                    // ConfigMember, not from the menu item itself.
                    item_value = config.LookupValue(menu_item.ConfigObject, menu_item.ConfigMember);
                    found = true;
                    break;
                }
                else if(menu_item.Items != null) /// if has sub-menus
                {
                    // A miss in a sub-tree returns false and the loop moves on to the next
                    // sibling; a hit ends this level through the check below.
                    found = FindMenuItem(config, menu_item.Items, id, ref item_value);
                }

                if (found)
                {
                    break;
                }
            }

            return found;
        }

        private bool UpdateMenuVisibility(List<clsMenu> menu_items, string id, bool visibility)
        {
            // Uses the same search order as FindMenuItem. Only the first menu with a matching Tag
            // changes IsVisible, and a false return means no menu in the tree carries that Tag.
            bool found = false;

            foreach (clsMenu menu_item in menu_items)
            {
                if (menu_item.Tag == id)
                {
                    menu_item.IsVisible = visibility;
                    found = true;
                    break;
                }
                else if (menu_item.Items != null) /// if has sub-menus
                {
                    found = UpdateMenuVisibility(menu_item.Items, id, visibility);
                }

                if (found)
                {
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// From root menu, look thru each menu recursively.
        /// if found an ID matching, then call ConfigSettings.SaveValue.
        /// </summary>
        private bool UpdateMenuProperty(ConfigSettings config, 
                                        List<clsMenu> menu_items, 
                                        string menu_id, 
                                        string menu_value)
        {
            // Uses the same depth-first search. The new value is saved through config.SaveValue
            // into the ConfigObject and ConfigMember of the first menu whose Tag matches, and
            // nothing is written when none matches.
            bool found = false;
            string config_object;
            string config_member;

            foreach (clsMenu menu_item in menu_items)
            {
                if (menu_item.Tag == menu_id)
                {
                    config_object = menu_item.ConfigObject;
                    config_member = menu_item.ConfigMember;

                    config.SaveValue(config_object, config_member, menu_value);

                    found = true;
                    break;
                }
                else if (menu_item.Items != null) /// if has sub-menus
                {
                    found = UpdateMenuProperty(config, menu_item.Items, menu_id, menu_value);
                }

                if (found)
                {
                    break;
                }
            }

            return found;
        }


        /****************************************************************************/
        /// <summary>
        /// Scenario: If user just edited HostToManager:csHTMActiveMode to auto then
        /// these parameters should become visible:
        /// m_bsPort (visible)
        /// m_iInquiryTimeout_ms (visible)
        /// m_cName (invisible)
        /// m_cPassword (visible)
        /// m_cIPAddress (visible)
        /// Note that m_bsPort, m_iInquiryTimeout_ms are already being stored in config.xml
        /// 
        /// To figure out what the above statement means:
        /// 1) Get edited value (ie searching for m_AffectedMenus that has edited_paramenter == id
        /// and edited_value == new_value which there is only one entry in the xml file)
        /// 2) If found, find the menu based on being passed the edited value (1a). Set all the menus
        /// that are affected by the user's edited value.
        /// </summary>
        public void UpdateDependencies(ConfigSettings config,
            clsMenu root_menu,
            string menu_id,
            string menu_value
            )
        {
            // Every rule whose ID and VALUE both equal the edited menu and its new value fires,
            // not only the first. Within a rule, visibility changes run before property writes,
            // and written properties do not trigger their own rules here. Example: a rule ID="A"
            // VALUE="auto" that hides menu B and sets C to "5" fires when this is called with "A"
            // and "auto". B is hidden and "5" is saved for C; any other value for A changes
            // nothing.
            bool found;

            foreach (MenuDependency dependency in m_MenuDependencies)
            {
                if (dependency.m_EditedParameter == menu_id && menu_value == dependency.m_EditedValue)
                {
                    foreach (AffectedMenu menu in dependency.m_AffectedMenus)
                    {
                        found = UpdateMenuVisibility(root_menu.Items, menu.m_MenuID, menu.m_Visible);

                        // A missing Tag is logged, and the remaining entries of the rule are still
                        // applied.
                        if(!found)
                        {
                            M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_OMENUID,
                                M3060Database.ERROR_SEVERITY.ERROR,
                                "UpdateMenuVisibility - Menu ID not found - " + menu.m_MenuID);
                        }
                    }

                    foreach (AffectedProperty property in dependency.m_AffectedProperties)
                    {
                        // Property IDs are menu Tags too. The value is saved through the config
                        // fields of the menu that carries that Tag.
                        found = UpdateMenuProperty(config, root_menu.Items, property.m_ParameterID, property.m_Value);

                        if(!found)
                        {
                            M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_OPROPID,
                                M3060Database.ERROR_SEVERITY.ERROR,
                                "UpdateMenuProperty - Property ID not found - " + property.m_ParameterID);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Called at startup to hide items that shouldn't be visible. Depending
        /// on what items has been saved using UpdateDependencies above.
        /// </summary>
        public void ApplyDependencies(ConfigSettings config,
            clsMenu root_menu)
        {
            // Applies only the visibility part of each rule; the affected properties are not
            // written again. A menu changes only through a rule whose stored value matches, so
            // menus of non-matching rules keep their current visibility.
            string id;
            // Shared across rules. It is read only after FindMenuItem reports a match, and a match
            // always writes it first.
            string value = "";
            bool found;

            foreach (MenuDependency dependency in m_MenuDependencies)
            {
                // The rule's trigger ID is looked up as a menu Tag, and its current value is read
                // from config before comparing it to the rule's VALUE.
                id = dependency.m_EditedParameter;

                /// find menu item based on an id in local config file, store into value if found.
                found = FindMenuItem(config, root_menu.Items, id, ref value);
                /// searching the XML file for the settings that change
                /// item is found IF the user has edited it before
                if (found)
                {
                    /// check to see if our stored value returned earlier
                    /// matches the value that is listed in the
                    /// XML file.
                    if (value == dependency.m_EditedValue)
                    {
                        /// Set the visibility for all menus desired from XML
                        foreach (AffectedMenu menu in dependency.m_AffectedMenus)
                        {
                            // When two matching rules name the same menu, the later one in file
                            // order decides its visibility.
                            found = UpdateMenuVisibility(root_menu.Items, menu.m_MenuID, menu.m_Visible);

                            if (!found)
                            {
                                M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_OMENUID,
                                    M3060Database.ERROR_SEVERITY.ERROR,
                                    "UpdateMenuVisibility - Menu ID not found - " + menu.m_MenuID);
                            }
                        }
                    }
                }
                else /// error the ID is not found
                {
                    // Logged once for each rule whose ID has no menu in the tree; that rule is
                    // then skipped.
                    M3060Database.AddErrorLogRecord((int)M3060Database.ERROR_CODES.CLOG_MENU_DEPEND_OMENUID,
                        M3060Database.ERROR_SEVERITY.ERROR,
                        "APPLYDependencies - Menu ID not found - " + id);
                }
            }
        }
    }
}
