/*
 * Builds Revit ribbon tabs, panels and controls from one or more XML layout files, or flattens the
 * same layout into per-tab command lists for a vertical menu. Both paths first merge every
 * readable file into one tree under an "HYRibbon" root, matching children by the name GetName
 * returns, so later files can add panels and items to tabs declared earlier. CreateTabs walks tab,
 * panel, then item, creating Revit controls; it records each tab name in CmdTools.listTabName and
 * each configured item's tooltip data in CmdTools.HYRibbonItems. GetHYMenuInfos walks the same
 * tree but only collects push-button descriptions into the VerticalMenu* containers defined at the
 * end. Stacks are built in two passes: item data first, then the created controls are configured
 * by index.
 */
#region Auto Generated
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
#endregion

namespace WelviVio.Public
{
    /// <summary>
    /// 生成 Ribbon 菜单
    /// </summary>
    public class Ribbon
    {
        /// <summary>
        /// Files that do not exist are skipped. Files that fail to load or merge are ignored,
        /// though children merged before the failure stay in the result. The result is an empty
        /// root when no file contributes anything.
        /// </summary>
        XElement MergeItems(IEnumerable<string> xmlFilenames)
        {
            XElement xeAll = new XElement("HYRibbon");
            foreach (string xmlFilename in xmlFilenames)
            {
                if (!File.Exists(xmlFilename)) continue;
                try
                {
                    // Each file's root element is not itself merged, only its children, so the
                    // root tag name of a layout file does not matter.
                    XElement xeMerge = XElement.Load(xmlFilename);
                    MergeItems(xeAll, xeMerge);
                }
                catch
                {

                }
            }
            return xeAll;
        }

        /// <summary>
        /// Recursive merge: a child whose name has no match under xeAll is added with its whole
        /// subtree, and a matching child is merged one level deeper. Only new children are added.
        /// Attributes and text of an element that already exists are kept from the earlier file.
        /// Example: file A has tab T1 with panel P1 and file B has tab T1 with panel P2, so the
        /// result is one T1 holding P1 and P2. A P1 in both files keeps A's attributes.
        /// </summary>
        XElement MergeItems(XElement xeAll, XElement xeMerge)
        {
            foreach (XElement xeMergeChild in xeMerge.Elements())
            {
                string mergeChildName = xeMergeChild.GetName();
                XElement xeAllChild = xeAll.GetChildElementByName(mergeChildName);
                if (xeAllChild == null)
                {
                    xeAll.Add(xeMergeChild);
                }
                else
                {
                    MergeItems(xeAllChild, xeMergeChild);
                }
            }
            return xeAll;
        }

        /// <summary>
        /// Returns null for a null or empty file list, or when the merged tree has no tabs.
        /// Otherwise it returns the panels of every tab in the order from GetSortedChildElements. A
        /// tab whose creation failed contributes nothing.
        /// </summary>
        public List<RibbonPanel> CreateTabs(UIControlledApplication application, string binDir, IEnumerable<string> xmlFilenames, string resDir)
        {
            if (xmlFilenames == null || xmlFilenames.Count() == 0)
            {
                return null;
            }

            List<RibbonPanel> panels = new List<RibbonPanel>();
            XElement xe = MergeItems(xmlFilenames);
            var xes = xe.GetSortedChildElements();
            if (xes == null || xes.Count() == 0) return null;
            foreach (var ele in xes)
            {
                var ps = CreateTab(application, binDir, ele, resDir);
                if (ps == null) continue;
                panels.AddRange(ps);
            }
            return panels;
        }

        /// <summary>
        /// Creates the tab, records its name, then builds one panel per sorted child element. The
        /// name is added to CmdTools.listTabName right after the tab is created, so it stays
        /// recorded even if a later step throws and the method returns null.
        /// </summary>
        public List<RibbonPanel> CreateTab(UIControlledApplication application, string binDir, XElement elemTab, string resDir)
        {
            if (elemTab == null) return null;
            try
            {
                string tabName = elemTab.GetName();
                application.CreateRibbonTab(tabName);//创建模块
                CmdTools.listTabName.Add(tabName);
                List<RibbonPanel> panels = new List<RibbonPanel>();
                var xes = elemTab.GetSortedChildElements();
                if (xes == null)
                {
                    // The tab already exists in Revit at this point even though null is returned,
                    // so CreateTabs adds no panels for it.
                    return null;
                }
                foreach (XElement elemPanel in xes)
                {
                    var p = CreateRibbonPanel(tabName, application, binDir, resDir, elemPanel); //生成每个panel
                    if (p != null)
                        panels.Add(p);
                }
                return panels;
            }
            catch (Exception ex)
            {
                // The message is read and discarded. Returning null makes CreateTabs skip this tab
                // without stopping the others.
                string s = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Same merge as CreateTabs, but no Revit controls are created. Each tab becomes one
        /// VerticalMenuTableInfos, tabs that fail are skipped, and the result wraps the list in tab
        /// order.
        /// </summary>
        public VerticalMenuCommandTableInfos GetHYMenuInfos(IEnumerable<string> xmlFilenames, string binDir, string resDir)
        {
            if (xmlFilenames == null || xmlFilenames.Count() == 0)
            {
                return null;
            }

            XElement xe = MergeItems(xmlFilenames);
            var xes = xe.GetSortedChildElements().ToList();
            if (xes == null || xes.Count() == 0) return null;
            //将Ribbon所有的Tab转成垂直菜单列表。
            var list = new List<VerticalMenuTableInfos>();
            foreach (var ele in xes)
            {
                var infos = GetTableInfos(ele, binDir, resDir);
                if (infos == null) continue;
                list.Add(infos);
            }
            var infosList = new VerticalMenuCommandTableInfos(list);
            return infosList;
        }

        /// <summary>
        /// Concatenates the commands of all panels of a tab into one flat list. After this, the
        /// panel a command came from is known only through each entry's tag (its parent element's
        /// Name attribute). Any exception yields null, which GetHYMenuInfos skips.
        /// </summary>
        public VerticalMenuTableInfos GetTableInfos(XElement elemTab, string binDir, string resDir)
        {
            if (elemTab == null) return null;
            try
            {
                string tabName = elemTab.GetName();
                var infos = new List<VerticalMenuCommandInfos>();
                var xes = elemTab.GetSortedChildElements();
                if (xes == null)
                {
                    return null;
                }
                foreach (XElement elemPanel in xes)
                {
                    var robberInfos = GetCommandInfos(tabName, elemPanel, binDir, resDir);
                    infos.AddRange(robberInfos);
                }
                var menu = new VerticalMenuTableInfos(tabName, infos);
                return menu;
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Only PushButton elements produce entries: direct panel children, every child of a
        /// SplitButton whatever its element name, and PushButton children of a Stack. Other control
        /// types add nothing. The separators are appended to local copies only. Example: binDir
        /// "C:\Bin" plus DllName "A.dll" gives "C:\Bin\A.dll".
        /// </summary>
        public List<VerticalMenuCommandInfos> GetCommandInfos(string tabName, XElement elemPanel, string binDir, string resDir)
        {
            binDir += "\\";
            string imagePath = resDir + "\\";
            var commandInfoListWithinPanel = new List<VerticalMenuCommandInfos>();
            var xes = elemPanel.GetSortedChildElements();
            if (xes == null)
            {
                // An empty list rather than null, because GetTableInfos calls AddRange on the
                // result.
                return commandInfoListWithinPanel;
            }
            foreach (XElement child in xes)
            {
                string name = child.Name.ToString();
                switch (name)
                {
                    case "PushButton":
                        GetPushButtonCmdInfos(child, binDir, imagePath, ref commandInfoListWithinPanel);
                        break;

                    case "SplitButton":
                        {
                            foreach (XElement groupChild in child.Elements())
                            {
                                GetPushButtonCmdInfos(groupChild, binDir, imagePath, ref commandInfoListWithinPanel);
                            }
                            break;
                        }
                    case "Stack":
                        foreach (XElement child2 in child.Elements())
                        {
                            if (child2.Name.ToString().CompareTo("PushButton") == 0)
                            {
                                GetPushButtonCmdInfos(child2, binDir, imagePath, ref commandInfoListWithinPanel);

                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return commandInfoListWithinPanel;
        }

        /// <summary>
        /// Appends one command description per element. The display name comes from GetText, while
        /// the ribbon path uses the same source and the split, pulldown and stack paths read the
        /// Text attribute. The list is only appended to, never replaced.
        /// </summary>
        void GetPushButtonCmdInfos(XElement node, string binDir, string ButtonIconsFolder, ref List<VerticalMenuCommandInfos> commandInfoListWidthPanel)
        {
            //命令
            string commandName = node.GetText(); //从<text>中获取显示名
            string commandProgId = node.GetAttribute("Name");
            string commandDllPath = binDir + node.GetAttribute("DllName");
            string commandClassName = node.GetAttribute("ClassName");
            string commandImage = Path.Combine(ButtonIconsFolder, node.GetAttribute("MenuImage"));
            string commandTooltip = node.GetAttribute("ToolTip");

            // Tag is the Name attribute of the direct parent. For a button inside a SplitButton or
            // Stack this is that container's Name, not the panel's.
            string tag = node.Parent.GetAttribute("Name"); //判断这个按钮在哪个Panel中

            var info = new VerticalMenuCommandInfos(commandProgId, commandName, commandDllPath, commandClassName, commandImage, commandTooltip, tag);
            commandInfoListWidthPanel.Add(info);
        }

        /// <summary>
        /// Returns false when the ToolTipImage attribute is missing, equals "acs.jpg" in any letter
        /// case, or names a file that does not exist. In the last case imgFile still holds the
        /// combined path.
        /// </summary>
        bool GetToolTipImage(out string imgFile, XElement node, string resDir)
        {
            imgFile = string.Empty;
            XAttribute xaImage = node.Attribute("ToolTipImage");
            if (xaImage == null) return false;
            string strImage = (string)xaImage;
            if (string.Compare(strImage, "acs.jpg", true) == 0) return false;
            // Path.Combine ignores resDir when the attribute holds an absolute path.
            imgFile = Path.Combine(resDir, strImage);
            return File.Exists(imgFile);
        }

        /// <summary>
        /// Sets the Revit tooltip image only when GetToolTipImage finds an existing file, otherwise
        /// the button is left unchanged.
        /// </summary>
        void SetToolTipImage(PushButton ribbonItem, XElement node, string resDir)
        {
            string imgFileFullName;
            if (GetToolTipImage(out imgFileFullName, node, resDir)) ribbonItem.ToolTipImage = new BitmapImage(new Uri(imgFileFullName, UriKind.Absolute));
        }
        /// <summary>
        /// 生成panel及其上的按钮。
        /// tabName是Ribbon控件模块的名字，elemPanel是描述该panel的XElement。
        /// 该功能会将XElement中的类型分别转换为不同的控件格式，进而添加到新建的panel。
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="application"></param>
        /// <param name="binDir"></param>
        /// <param name="resDir"></param>
        /// <param name="elemPanel"></param>
        public RibbonPanel CreateRibbonPanel(string tabName, UIControlledApplication application, string binDir,
            string resDir, XElement elemPanel)
        {
            //初始化
            binDir += "\\";
            // A trailing separator is harmless here because Path.Combine does not double it.
            string imagePath = resDir + "\\";

            string panelName = elemPanel.GetName();
            // The panel is created before its children are read, so it exists in Revit even when
            // it has no children or every child fails.
            RibbonPanel ribbonSamplePanel =
                application.CreateRibbonPanel(tabName, panelName); //创建Ribbon菜单栏分析控件，里面包括所有的功能按钮

            var xes = elemPanel.GetSortedChildElements();
            if (xes == null)
            {
                return ribbonSamplePanel;
            }

            foreach (XElement child in xes)
            {
                // Each child is built inside its own try, so any exception affects only that child
                // and the loop continues. Controls already added to the panel for that child are
                // not removed.
                try
                {
                    string itemType = child.Name.ToString();
                    switch (itemType)
                    {
                        case "TextBox":
                            TextBoxData txtdata = new TextBoxData(child.GetName());
                            var item = ribbonSamplePanel.AddItem(txtdata);
                            TextBox textBox = item as TextBox;
                            // The image path is combined without an empty check, unlike the split
                            // and pulldown paths.
                            textBox.Value = child.GetAttribute("Value");
                            textBox.Image = new BitmapImage(new Uri(Path.Combine(imagePath, child.GetAttribute("MenuImage")), UriKind.Absolute));
                            SetRibbonItemToolTip(textBox, child, tabName, panelName, resDir);
                            // ShowImageAsButton defaults to true. Only the exact string "false"
                            // turns it off, so "False" keeps it on.
                            textBox.ShowImageAsButton = true;
                            if (child.GetAttribute("ShowImageAsButton") == "false") textBox.ShowImageAsButton = false;
                            break;
                        case "PushButton":
                            PushButtonData BarInputData = new PushButtonData(
                                child.GetName(), //控件名
                                child.GetText(), //控件显示名
                                binDir + child.GetAttribute("DllName"), //插件dll路径
                                child.GetAttribute("ClassName")); //执行函数名

                            // For this one panel name, the command class is also set as the
                            // availability class, so Revit asks that class when the button should
                            // be enabled.
                            if (panelName == "万达BIM构件库")
                            {
                                BarInputData.AvailabilityClassName = BarInputData.ClassName;
                            }

                            // The returned item is cast with as, so a failed cast leaves btn null
                            // and the next assignment throws into the per-child catch.
                            var hyRibbonPushButton = ribbonSamplePanel.AddItem(BarInputData); //生成按钮
                            PushButton btn = hyRibbonPushButton as PushButton;
                            //为按钮添加显示图片大小不同的图片
                            btn.LargeImage = new BitmapImage(new Uri(Path.Combine(imagePath,
                                child.GetAttribute("RibbonImage")), UriKind.Absolute));
                            btn.Image = new BitmapImage(new Uri(Path.Combine(imagePath,
                                child.GetAttribute("MenuImage")), UriKind.Absolute));

                            SetRibbonItemToolTip(btn, child, tabName, panelName, resDir);
                            break;
                        case "ComboBox":
                            // Each member takes its name from GetName and its text from the Text
                            // attribute. Its image is combined from MenuImage without an empty
                            // check.
                            ComboBoxData ComboBarInputData = new ComboBoxData(child.GetName());
                            var comboBox = ribbonSamplePanel.AddItem(ComboBarInputData);
                            ComboBox myComboBox = comboBox as ComboBox;
                            foreach (XElement comboChild in child.Elements())
                            {
                                ComboBoxMember myComboBoxChild = myComboBox.AddItem(new ComboBoxMemberData(comboChild.GetName(), comboChild.GetAttribute("Text")));
                                myComboBoxChild.Image = new BitmapImage(new Uri(Path.Combine(imagePath, comboChild.GetAttribute("MenuImage")), UriKind.Absolute));
                            }
                            break;
                        case "SplitButton":
                            CreateSplitButton(tabName, ribbonSamplePanel, child, binDir, imagePath);
                            break;
                        case "PulldownButton":
                            CreatePulldownButton(tabName, ribbonSamplePanel, child, binDir, imagePath);
                            break;
                        case "Separator":
                            ribbonSamplePanel.AddSeparator();
                            break;
                        case "Stack":
                            List<RibbonItemData> StackList = new List<RibbonItemData>();
                            // Revit stacks take exactly two or three items, so any other child
                            // count adds nothing. CreateStackControl fills StackList in child
                            // order, and UpdateStackControl configures the returned controls by
                            // the same index. A child type that CreateStackControl skips leaves
                            // StackList short, so ElementAt throws and the catch below skips the
                            // whole stack.
                            if (child.Elements().Count() == 2)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    CreateStackControl(child, i, StackList, binDir);
                                }
                                var item1 = ribbonSamplePanel.AddStackedItems(StackList.ElementAt(0),
                                    StackList.ElementAt(1));
                                for (int i = 0; i < 2; i++)
                                {
                                    UpdateStackControl(tabName, panelName, child, i, item1, imagePath);
                                }
                            }
                            else if (child.Elements().Count() == 3)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    CreateStackControl(child, i, StackList, binDir);
                                }
                                var item1 = ribbonSamplePanel.AddStackedItems(StackList.ElementAt(0),
                                    StackList.ElementAt(1), StackList.ElementAt(2));
                                for (int i = 0; i < 3; i++)
                                {
                                    UpdateStackControl(tabName, panelName, child, i, item1, imagePath);
                                }
                            }
                            break;
                        case "RadioButtonGroup":
                            //先定义并初始化一个RadioButtonGroupData类型的data
                            RadioButtonGroupData data = new RadioButtonGroupData(child.GetName());
                            //以data为参数添加到panel，并转换为RadioButtonGroup类型的ribbonItem
                            RadioButtonGroup ribbonItem = ribbonSamplePanel.AddItem(data) as RadioButtonGroup;

                            //通过child.GetName()获取ToggleButtonData的Name
                            //dllPath是插件中调用的Dll文件的路径
                            //通过child.GetAttribute("ClassName")获取ClassName，指的是插件被调用的函数或功能
                            ToggleButton ribbonToggle = null;
                            // Both images of every toggle come from MenuImage. Unlike other
                            // controls, no tooltip data is registered for these toggles.
                            foreach (XElement radioChild in child.Elements())
                            {
                                //向RadioButtonGroup类型的ribbonItem中添加ToggleButtonData类型数据
                                ribbonToggle = ribbonItem.AddItem(new ToggleButtonData(
                                    radioChild.GetName(),
                                    radioChild.GetAttribute("Text"),
                                    binDir + radioChild.GetAttribute("DllName"),
                                    radioChild.GetAttribute("ClassName"))) as ToggleButton;

                                ribbonToggle.LargeImage = new BitmapImage(new Uri(Path.Combine(imagePath, radioChild.GetAttribute("MenuImage")), UriKind.Absolute));
                                ribbonToggle.Image = new BitmapImage(new Uri(Path.Combine(imagePath, radioChild.GetAttribute("MenuImage")), UriKind.Absolute));
                            }
                            break;

                        case "SlideOut":
                            // Revit places items added after a slide-out into the panel's
                            // expandable area, so element order in the XML decides which controls
                            // are hidden.
                            ribbonSamplePanel.AddSlideOut();
                            break;

                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
            return ribbonSamplePanel;
        }

        /// <summary>
        /// Linear search over the panel's current items. It returns the first item whose Name
        /// equals itemName, or null when none matches.
        /// </summary>
        public RibbonItem GetRibbonItemByName(RibbonPanel panelRibbon, string itemName)
        {
            foreach (RibbonItem item in panelRibbon.GetItems())
            {
                if (itemName == item.Name)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// The split button gets one push button per child element, whatever the child's element
        /// name. Icons are set only when the attribute is non-empty, and the split button itself
        /// gets no icon.
        /// </summary>
        public void CreateSplitButton(string tabName, RibbonPanel ribbonSamplePanel, XElement node, string binDir, string ButtonIconsFolder)
        {
            string sButtonName = node.GetAttribute("Text");
            // A literal backslash-n pair in the XML Text becomes a line break. Example:
            // "Wall\nTools" is shown on two lines.
            sButtonName = sButtonName.Replace("\\n", System.Environment.NewLine);
            SplitButtonData data = new SplitButtonData(node.GetName(), sButtonName);
            SplitButton splitButton = ribbonSamplePanel.AddItem(data) as SplitButton;

            foreach (XElement groupChild in node.Elements())
            {
                string sBtnName = groupChild.GetAttribute("Text");
                sBtnName = sBtnName.Replace("\\n", System.Environment.NewLine);
                PushButtonData pushButtonData = new PushButtonData(groupChild.GetName(), sBtnName, binDir + groupChild.GetAttribute("DllName"), groupChild.GetAttribute("ClassName"));
                // The cast works because SplitButton derives from PulldownButton in the Revit API.
                PushButton pushButton = ((PulldownButton)splitButton).AddPushButton(pushButtonData);
                //  大图标
                string largeImg = groupChild.GetAttribute("RibbonImage");
                if (!string.IsNullOrEmpty(largeImg))
                    pushButton.LargeImage = new BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, largeImg), UriKind.Absolute));
                //  小图标
                string image = groupChild.GetAttribute("MenuImage");
                if (!string.IsNullOrEmpty(image))
                    pushButton.Image = new BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, image), UriKind.Absolute));

                // Tooltip files are resolved against the image folder passed in, since no separate
                // resource folder reaches this method. The panel title comes from the panel's
                // Name.
                SetRibbonItemToolTip(pushButton, groupChild, tabName, ribbonSamplePanel.Name, ButtonIconsFolder);
            }
        }

        /// <summary>
        /// Unlike CreateSplitButton, the Text attribute is used as is, so a backslash-n pair is not
        /// turned into a line break. The pulldown and each child button take icons only from
        /// non-empty attributes.
        /// </summary>
        public void CreatePulldownButton(string tabName, RibbonPanel ribbonSamplePanel, XElement node, string binDir, string ButtonIconsFolder)
        {
            PulldownButtonData data = new PulldownButtonData(node.GetName(), node.GetAttribute("Text"));
            PulldownButton pulldownButton = ribbonSamplePanel.AddItem(data) as PulldownButton;
            //  大图标
            string largeImg = node.GetAttribute("RibbonImage");
            if (!string.IsNullOrEmpty(largeImg))
                pulldownButton.LargeImage = new BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, largeImg), UriKind.Absolute));
            //  小图标
            string image = node.GetAttribute("MenuImage");
            if (!string.IsNullOrEmpty(image))
                pulldownButton.Image = new BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, image), UriKind.Absolute));
            foreach (XElement child in node.Elements())
            {
                PushButtonData d = new PushButtonData(child.GetName(), child.GetAttribute("Text"),
                    binDir + child.GetAttribute("DllName"), child.GetAttribute("ClassName"));
                var pb = pulldownButton.AddPushButton(d);
                //  大图标
                string lImg = child.GetAttribute("RibbonImage");
                if (!string.IsNullOrEmpty(lImg))
                    pb.LargeImage = new BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, lImg), UriKind.Absolute));
                //  小图标
                string img = child.GetAttribute("MenuImage");
                if (!string.IsNullOrEmpty(img))
                    pb.Image = new BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, img), UriKind.Absolute));

                SetRibbonItemToolTip(pb, child, tabName, ribbonSamplePanel.Name, ButtonIconsFolder);
            }
        }

        /// <summary>
        /// Adds data for the i-th child only when it is a PushButton, ComboBox or TextBox. For any
        /// other type nothing is added, which shifts later indices in stackList.
        /// </summary>
        public void CreateStackControl(XElement node, int i, List<RibbonItemData> stackList, string binDir)
        {
            XElement child = node.Elements().ElementAt(i);
            string itemType = child.Name.ToString();
            switch (itemType)
            {
                case "PushButton":
                    PushButtonData data = new PushButtonData(
                        child.GetName(),
                        child.GetAttribute("Text"),
                        binDir + child.GetAttribute("DllName"),
                        child.GetAttribute("ClassName"));
                    stackList.Add(data);
                    break;
                case "ComboBox":
                    stackList.Add(new ComboBoxData(child.GetName()));
                    break;
                case "TextBox":
                    stackList.Add(new TextBoxData(child.GetName()));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Index i addresses both the i-th child element and the i-th created control. This relies
        /// on AddStackedItems returning controls in the order of the data passed to it.
        /// </summary>
        public void UpdateStackControl(string tabName, string panelName, XElement node, int i,
            IList<RibbonItem> ribbonItemsStacked, string ButtonIconsFolder)
        {
            //  重置图标 等属性
            XElement child = node.Elements().ElementAt(i);
            string itemType = child.Name.ToString();
            switch (itemType)
            {
                case "PushButton":
                    {
                        var btn = ribbonItemsStacked[i] as PushButton;
                        btn.LargeImage = new BitmapImage(new Uri(
                           Path.Combine(ButtonIconsFolder, child.GetAttribute("RibbonImage")),
                           UriKind.Absolute));

                        btn.Image = new BitmapImage(new Uri(
                            Path.Combine(ButtonIconsFolder, child.GetAttribute("MenuImage")),
                            UriKind.Absolute));

                        SetRibbonItemToolTip(btn, child, tabName, panelName, ButtonIconsFolder);
                        break;
                    }
                case "ComboBox":
                    if ("selList"==child.GetName())
                    {
                        // The icon is taken from a Res folder beside the folder that holds this
                        // assembly. Example: "C:\A\Bin\X.dll" gives "C:\A\Bin", then "C:\A", then
                        // "C:\A\Res\selList.png".
                        string currentDllPath = Assembly.GetExecutingAssembly().Location;
                        currentDllPath = Path.GetDirectoryName(currentDllPath);
                        currentDllPath = Path.GetDirectoryName(currentDllPath);
                        string tIcon = currentDllPath + "\\Res\\selList.png";
                        var myComboBox = ribbonItemsStacked[i] as ComboBox;
                        // Members for this combo come from CmdTools.hyGetSelList rather than from
                        // XML children. Each node's Text attribute is used as both member name and
                        // display text, and all members share one icon.
                        var list = CmdTools.hyGetSelList();
                        foreach (XmlNode x in list)
                        {
                            var myComboBoxChild = myComboBox.AddItem(new ComboBoxMemberData(x.Attributes["Text"].Value, x.Attributes["Text"].Value));
                            myComboBoxChild.Image = new BitmapImage(new Uri(tIcon, UriKind.Absolute));
                        }
                    }
                    else
                    {
                        foreach (XElement comboChild in child.Elements())
                        {
                            // Only XML-defined members reach this loop. Each gets its name from
                            // GetName, its text from Text, and its icon from MenuImage in the
                            // image folder.
                            ComboBox myComboBox = ribbonItemsStacked[i] as ComboBox;
                            ComboBoxMember myComboBoxChild = myComboBox.AddItem(new ComboBoxMemberData(comboChild.GetName(), comboChild.GetAttribute("Text")));
                            myComboBoxChild.Image = new BitmapImage(new Uri(Path.Combine(ButtonIconsFolder, comboChild.GetAttribute("MenuImage")), UriKind.Absolute));
                        }
                    }
                    break;
                case "TextBox":
                    // Same rules as a panel-level TextBox: Value and MenuImage are applied, and
                    // ShowImageAsButton is true unless the attribute is exactly "false".
                    var text = ribbonItemsStacked[i] as TextBox;
                    text.Value = child.GetAttribute("Value");
                    text.Image = new BitmapImage(new Uri(
                        Path.Combine(ButtonIconsFolder, child.GetAttribute("MenuImage")),
                        UriKind.Absolute));

                    SetRibbonItemToolTip(text, child, tabName, panelName, ButtonIconsFolder);
                    text.ShowImageAsButton = true;
                    if (child.GetAttribute("ShowImageAsButton") == "false") text.ShowImageAsButton = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Does not set a Revit tooltip. It builds a tooltip record for the item and stores it in
        /// CmdTools.HYRibbonItems under the key from ConstructKey. An image is attached only when
        /// GetToolTipImage finds the file. A video is attached only when ExpandedVideo is non-empty
        /// and the file exists under resDir.
        /// </summary>
        void SetRibbonItemToolTip(RibbonItem item, XElement xeNode, string tabTitle, string panelTitle, string resDir)
        {
            //设置tooltip
            HYRibbonItemToolTipData data = new HYRibbonItemToolTipData
            {
                TabTitle = tabTitle,
                PanelTitle = panelTitle,
                ItemName = item.Name,
                Content = xeNode.GetTooltip(),
                ExpandedContent = xeNode.GetExpandedContent(),
            };
            string expandedImg;
            if (GetToolTipImage(out expandedImg, xeNode, resDir))
            {
                data.ExpandedImage = expandedImg;
            }
            string expandedVideo = xeNode.GetAttribute("ExpandedVideo");
            if (!string.IsNullOrEmpty(expandedVideo))
            {
                string expandedVideoFullName = Path.Combine(resDir, expandedVideo);
                if (File.Exists(expandedVideoFullName))
                {
                    data.ExpandedVideo = expandedVideoFullName;
                }
            }
            CmdTools.HYRibbonItems.Add(HYRibbonItemToolTipData.ConstructKey(data), data);
        }
    }

    /// <summary>
    /// 业务册封装。该业务册包含多个分册（TabName）。
    /// </summary>
    public class VerticalMenuCommandTableInfos
    {
        /// <summary>
        /// 各个分册的信息
        /// </summary>
        public List<VerticalMenuTableInfos> TableInofList { get; set; }

        /// <summary>
        /// 各个分册的名称
        /// </summary>
        public List<string> Titles
        {
            // Builds a new list on each read, in the order of TableInofList, so changes to the
            // returned list do not affect the tables.
            get
            {
                var list = new List<string>();
                foreach (var item in TableInofList)
                {
                    list.Add(item.TableName);
                }
                return list;
            }
        }

        public VerticalMenuCommandTableInfos()
        {
            TableInofList = new List<VerticalMenuTableInfos>();
        }

        /// <summary>
        /// Stores the given list reference. Later changes to that list are seen through this
        /// object.
        /// </summary>
        public VerticalMenuCommandTableInfos(List<VerticalMenuTableInfos> tableInofList)
        {
            TableInofList = tableInofList;
        }

        /// <summary>
        /// Shares the other instance's list rather than copying it, so both objects see the same
        /// tables.
        /// </summary>
        public VerticalMenuCommandTableInfos(VerticalMenuCommandTableInfos infos)
        {
            TableInofList = infos.TableInofList;
        }
    }

    /// <summary>
    /// 分册封装。一个分册可能有多个检查项。
    /// </summary>
    public class VerticalMenuTableInfos
    {
        /// <summary>
        /// 分册名称
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// 分册中的检查项内容。
        /// </summary>
        public List<VerticalMenuCommandInfos> CommandInfoList { get; set; }

        public VerticalMenuTableInfos()
        {
            CommandInfoList = new List<VerticalMenuCommandInfos>();
        }

        /// <summary>
        /// Stores both arguments as given. The command list is shared with the caller, not copied.
        /// </summary>
        public VerticalMenuTableInfos(string tableName, List<VerticalMenuCommandInfos> commandInfoList)
        {
            TableName = tableName;
            CommandInfoList = commandInfoList;
        }

        /// <summary>
        /// Shares CommandInfoList with the source instance, so adding a command through either
        /// object shows in both.
        /// </summary>
        public VerticalMenuTableInfos(VerticalMenuTableInfos infos)
        {
            TableName = infos.TableName;
            CommandInfoList = infos.CommandInfoList;
        }
    }
}
