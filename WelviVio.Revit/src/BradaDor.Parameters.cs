/*
 * Helpers of the partial BradaDor class for Revit models. They read MEP connectors from family
 * instances and pipes and join equipment to a pipe. They set or thicken the insulation layer of a
 * wall type, find elements and family symbols by name, and bind shared parameters from a shared
 * parameter file to categories. They also compare space and room outlines, delete detail groups
 * whose ids are stored in a parameter, and list or update Revit links. Only the two wall methods
 * open their own transaction; the others that change the document rely on one the caller has
 * opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        /// <summary>
        /// 获取族实例链接件
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<Connector> GetElementAllConnector(Element elem)
        {
            // Returns every non-null connector of a family instance's MEP model, in the order the
            // connector set yields them. Any element that is not a FamilyInstance gives an empty
            // list rather than an error.
            ConnectorSetIterator connectorSet = null;
            System.Collections.Generic.List<Connector> modelLink = new System.Collections.Generic.List<Connector>();
            if (elem is FamilyInstance)
            {
                ConnectorManager cMan = ((elem as FamilyInstance).MEPModel).ConnectorManager;
                // A family instance whose MEP model has no connector manager ends here with the
                // empty list, not with an exception.
                if (cMan == null) { return modelLink; }
                // ForwardIterator walks the set once. The result is a separate List, so callers
                // can add to it or remove from it without changing the Revit connector set.
                connectorSet = (cMan.Connectors as ConnectorSet).ForwardIterator() as ConnectorSetIterator;
                while (connectorSet.MoveNext())
                {
                    Connector conn = connectorSet.Current as Connector;
                    if (conn != null)
                    {
                        modelLink.Add(conn);
                    }
                }
            }
            return modelLink;
        }
        /// <summary>
        /// 管道连接件
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<Connector> GetPipeConnConnector(Pipe pipe)
        {
            // Unlike GetElementAllConnector, only connectors that are currently joined to
            // something are kept. A pipe with one free end yields one connector, and a pipe with
            // both ends free yields an empty list.
            ConnectorSetIterator connectorSet = null;
            System.Collections.Generic.List<Connector> modelLink = new System.Collections.Generic.List<Connector>();
            connectorSet = (pipe.ConnectorManager.Connectors as ConnectorSet).ForwardIterator() as ConnectorSetIterator;
            while (connectorSet.MoveNext())
            {
                Connector conn = connectorSet.Current as Connector;
                if (conn.IsConnected)
                {
                    modelLink.Add(conn);
                }
            }
            return modelLink;
        }
        /// <summary>
        /// 获取当前族式下的管道连接件
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<Connector> GetElementConnector(FamilyInstance elem, Domain domain)
        {
            // Keeps only the connectors of one domain. For example, Domain.DomainPiping leaves out
            // the duct and electrical connectors of the same family instance. A null instance
            // returns an empty list.
            ConnectorSetIterator connectorSet = null;
            System.Collections.Generic.List<Connector> modelLink = new System.Collections.Generic.List<Connector>();
            if (elem != null)
            {    // all connectors iterator
                connectorSet = ((elem.MEPModel).ConnectorManager.Connectors as ConnectorSet).ForwardIterator() as ConnectorSetIterator;

                while (connectorSet.MoveNext())
                {
                    Connector conn = connectorSet.Current as Connector;
                    if (conn != null)
                    {
                        if (conn.Domain == domain)
                        {
                            modelLink.Add(conn);
                        } 
                    }
                }
            }
            return modelLink;
        }

        /// <summary>
        /// 将风盘链接到对应的管道上
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public bool ConnectPipeToEquipment(FamilyInstance elem, Pipe pipe)
        {
            // Looks among the equipment's piping connectors for the first one whose PipeSystemType
            // equals that of the pipe's start connector. It joins only that one connector and
            // returns true once such a match is found; with no match nothing is connected and the
            // result is false.
            bool isSucceed = false;
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            List<Connector> conns = GetElementConnector(elem,Domain.DomainPiping);
            foreach (Connector conn in conns)
            {
                if (conn.PipeSystemType == hyPipe.StartConnector.Connector.PipeSystemType)
                {
                    // The pipe side is chosen by position. When the equipment connector sits on
                    // the pipe's start point, the two are joined there; in every other case the
                    // pipe's end connector is used.
                    if (conn.Origin.IsAlmostEqualTo(hyPipe.StartConnector.Origin))
                    {
                        conn.ConnectTo(hyPipe.StartConnector.Connector);
                    }
                    else
                    {
                        conn.ConnectTo(hyPipe.EndConnector.Connector);
                    }
                    isSucceed = true;
                    // Stopping here leaves any further equipment connectors of the same system
                    // type unconnected.
                    break;
                }
            }
            return isSucceed;
        }

        public static void ChangeThickness(Document doc, WallType wallType, double dWidth)
        {
            // Sets every insulation layer of the wall type to the given width in millimetres, or
            // adds one when none exists. The whole change runs in its own transaction, so the
            // method has to be called while no other transaction is open on the document.
            Transaction transaction = new Transaction(doc, "修改保温层厚度");

            try
            {
                transaction.Start();
                // Widths under 5 mm are raised to 5 mm, so 2 becomes 5 while 12 is kept as 12.
                if (dWidth < 5) dWidth = 5;
                CompoundStructure structure = wallType.GetCompoundStructure();
                bool bExist = false;
                IList<CompoundStructureLayer> layers = structure.GetLayers();
                // There is no break, so if the structure has two insulation layers, both get the
                // same new width.
                foreach (CompoundStructureLayer layer in layers)
                {
                    if (layer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        bExist = true;
                        // Revit keeps lengths in feet internally, so millimetres are divided by
                        // 304.8; 50 mm becomes about 0.164 ft.
                        layer.Width = dWidth / 304.8;
                    }
                }
                if (!bExist)
                {
                    // 创建隔热层
                    CompoundStructureLayer instRT = new CompoundStructureLayer();
                    instRT.Function = (MaterialFunctionAssignment)MaterialFunctionAssignment.Insulation;
                    FilteredElementCollector colMat = new FilteredElementCollector(doc);
                    colMat.OfClass(typeof(Autodesk.Revit.DB.Material));
                    FilteredElementIterator itMat = colMat.GetElementIterator();
                    itMat.Reset();
                    // Takes the first material whose name contains the fixed fragment in the code.
                    // If no material matches, the new layer keeps the material id it was
                    // constructed with.
                    while (itMat.MoveNext())
                    {
                        Material mat = itMat.Current as Material;
                        if (mat.Name.Contains("隔热层"))
                        {
                            instRT.MaterialId = mat.Id;
                            break;
                        }
                    }
                    instRT.Width = dWidth / 304.8;
                    // The new layer goes in at index 0, ahead of all existing layers in the
                    // compound structure's layer order.
                    layers.Insert(0, instRT);
                }
                // The edited layers are written back through SetLayers, and the structure through
                // SetCompoundStructure, in that order, before the commit.
                structure.SetLayers(layers);
                wallType.SetCompoundStructure(structure);

                transaction.Commit();
            }
            catch (Exception ex)
            {
                // Any failure rolls back the whole transaction, so the wall type stays as it was,
                // and the exception is passed on to the caller.
                transaction.RollBack();
                throw ex;
            }
        }
        /// <summary>
        /// 获取相同名称的元素（精确的匹配）
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Element GetSameNameElement(ICollection<Element> collection, string name)
        {
            // Returns the first element whose Name equals the given text exactly (ordinal,
            // case-sensitive). Null entries are skipped, and null is returned when nothing
            // matches. With two equally named elements, the one met first in the collection wins.
            Element returnElement = null;
            foreach (Element element in collection)
            {
                if (element != null)
                {
                    if (element.Name == name)
                    {
                        returnElement = element;
                        break;
                    }
                }
            }
            return returnElement;
        }
        /// <summary>
        /// 获取含有特定名称的元素
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="name">族类型名称</param>
        /// <returns></returns>
        public static Element GetContainNameElement(ICollection<Element> collection, string name)
        {
            // Matches on the type-name parameter rather than on Name, and by substring: a search
            // for "300" finds a type named "FCU-300x600". The comparison is ordinal and
            // case-sensitive, and the first hit in collection order is returned.
            Element returnElement = null;
            foreach (Element element in collection)
            {
                if (element != null)
                {
                    Parameter parameter = element.get_Parameter(BuiltInParameter.SYMBOL_NAME_PARAM);
                    if ((parameter.AsString()).Contains(name))
                    {
                        returnElement = element;
                        break;
                    }
                }
            }
            return returnElement;
        }
        /// <summary>
        /// 按截面形状获取风管
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="connectorSharp"></param>
        public static List<Duct> GetDuctBySection(Document doc, ConnectorProfileType connectorSharp)
        {
            // Collects every duct in the document whose start connector has the requested profile.
            // For example, ConnectorProfileType.Round keeps round ducts and leaves out rectangular
            // and oval ones. The shape is read only from the start connector through the HYPiping
            // wrapper.
            List<Duct> listDuct = new List<Duct>();
            ICollection<Element> colDuct = HYElementFilter.GetElementByClass(typeof(Duct), doc);
            foreach (Element element in colDuct)
            {
                // The is-Duct test guards the cast, so anything else the collector returns is
                // skipped.
                if (element != null && element is Duct)
                {
                    HYPiping<Duct> duct = new HYPiping<Duct>(element as Duct);
                    if (duct.StartConnector.Connector.Shape == connectorSharp)
                    {
                        listDuct.Add(element as Duct);
                    }
                }
            }
            return listDuct;
        }
        /// <summary>
        /// 获取族类型
        /// </summary>
        /// <param name="document">活动文档</param>
        /// <param name="familySymbolName">族类型的名称</param>
        /// <returns></returns>
        public static FamilySymbol GetFamilySymbol(Document document, string familySymbolName, BuiltInCategory builtInCategory)
        {
            // Narrows the search to family symbols of one built-in category, then requires an
            // exact name match through GetSameNameElement. A type with the same name in another
            // category is therefore not returned.
            ICollection<Element> collection = HYElementFilter.GetElementsOfType(document, typeof(FamilySymbol), builtInCategory).ToList();
            Element element1 = GetSameNameElement(collection, familySymbolName);
            FamilySymbol familySymbol = null;
            if (element1 != null)
            {
                // The as-cast yields null for any element that is not a FamilySymbol, so callers
                // get null both for no match and for a wrong element kind.
                familySymbol = element1 as FamilySymbol;
            }
            return familySymbol;
        }
        /// <summary>
        /// 设置实例参数
        /// </summary>
        /// <param name="uiApp">活动环境</param>
        /// <param name="pathName">共享参数的路径</param>
        /// <param name="gropeName">组名</param>
        /// <param name="listStr"></param>
        /// <param name="builtInCategory">内建的族类型</param>
        /// <param name="visible"></param>
        /// <returns></returns>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, List<string> listStr, BuiltInCategory builtInCategory, bool visible, BuiltInParameterGroup paramGroup = BuiltInParameterGroup.INVALID)
        {
            // Binds each named shared parameter as an instance parameter to a single built-in
            // category. It builds a one-category instance binding, opens the shared parameter file
            // at pathName, and finds or creates the group. It then finds or creates each
            // definition and inserts or re-inserts its binding in the active document.
            bool isSucceed = false;
            CategorySet categorySet = uiApp.Application.Create.NewCategorySet();
            Category category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(builtInCategory);
            categorySet.Insert(category);
            InstanceBinding instanceBinding = null;
            instanceBinding = uiApp.Application.Create.NewInstanceBinding(categorySet);
            // Assigning SharedParametersFilename changes the application-wide shared parameter
            // file and is not restored afterwards, so later code that opens the shared parameter
            // file gets this path.
            uiApp.Application.SharedParametersFilename = pathName;
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile();
            DefinitionGroup definitionGroup = null;
            definitionGroup = definitionFile.Groups.get_Item(gropeName);
            // A group name not yet in the file is created there, so later names and later calls
            // find it with get_Item.
            if (definitionGroup == null)
            {
                definitionGroup = definitionFile.Groups.Create(gropeName);
            }
            Definition definition = null;
            BindingMap bindingMap = uiApp.ActiveUIDocument.Document.ParameterBindings;
            foreach (string name in listStr)
            {
                definition = definitionGroup.Definitions.get_Item(name);
                // Names missing from the group get a new definition through
                // UnifiedModified.GetDefinition, with ParameterType.Text and the caller's
                // visibility flag.
                if (definition == null)
                {
                    definition = UnifiedModified.GetDefinition(definitionGroup, name, ParameterType.Text, visible, true);//默认都是文本属性
                }
                // Insert adds a binding for a definition not yet in the map. ReInsert replaces the
                // binding of one already there, so a second call with another category swaps in
                // the new category set instead of failing.
                if (!bindingMap.Contains(definition))
                {
                    // INVALID is the default and stands for "no group requested", so the Insert or
                    // ReInsert overload without a group argument is used.
                    if (paramGroup == BuiltInParameterGroup.INVALID)
                    {
                        isSucceed = bindingMap.Insert(definition, instanceBinding);
                    }
                    else
                    {
                        isSucceed = bindingMap.Insert(definition, instanceBinding, paramGroup);
                    }
                }
                else
                {
                    if (paramGroup == BuiltInParameterGroup.INVALID)
                    {
                        isSucceed = bindingMap.ReInsert(definition, instanceBinding);
                    }
                    else
                    {
                        isSucceed = bindingMap.ReInsert(definition, instanceBinding, paramGroup);
                    }
                }
                // The loop stops at the first failed binding, so later names are not processed.
                // The return value is the last result: true only if every name was bound, and
                // false for an empty list.
                if (!isSucceed) break;
            }

            return isSucceed;
        }
        /// <summary>
        /// 设置实例参数
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="pathName"></param>
        /// <param name="gropeName"></param>
        /// <param name="paraName"></param>
        /// <param name="builtInCategory"></param>
        /// <param name="visible"></param>
        /// <param name="paramGroup"></param>
        /// <returns></returns>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, string paraName, BuiltInCategory builtInCategory, bool visible, BuiltInParameterGroup paramGroup = BuiltInParameterGroup.INVALID, bool checkExisting = true)
        {
            bool isSucceed = false;

            // When checkExisting is true and a binding of this name already covers the category,
            // the method returns true at once, before the shared parameter file setting is
            // changed.
            if (checkExisting && SharedParameterIsAlreadyAdded(uiApp.ActiveUIDocument.Document, paraName, builtInCategory))
            {
                return true;
            }

            CategorySet categorySet = uiApp.Application.Create.NewCategorySet();
            Category category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(builtInCategory);
            categorySet.Insert(category);
            InstanceBinding instanceBinding = null;
            instanceBinding = uiApp.Application.Create.NewInstanceBinding(categorySet);
            uiApp.Application.SharedParametersFilename = pathName;
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile();
            DefinitionGroup definitionGroup = null;
            definitionGroup = definitionFile.Groups.get_Item(gropeName);
            if (definitionGroup == null)
            {
                definitionGroup = definitionFile.Groups.Create(gropeName);
            }
            Definition definition = null;
            definition = definitionGroup.Definitions.get_Item(paraName);
            if (definition == null)
            {
                definition = UnifiedModified.GetDefinition(definitionGroup, paraName, ParameterType.Text, visible, true);
            }
            // Only Insert is used here, with no ReInsert branch, so this overload does not replace
            // an existing binding for the definition.
            if (paramGroup == BuiltInParameterGroup.INVALID)
            {
                isSucceed = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, instanceBinding);
            }
            else
            {
                isSucceed = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, instanceBinding, paramGroup);
            }
            return isSucceed;
        }
        /// <summary>
        /// 设置实例参数
        /// </summary>
        /// <param name="uiApp">活动环境</param>
        /// <param name="pathName">共享参数的路径</param>
        /// <param name="gropeName">组名</param>
        /// <param name="listStr"></param>
        /// <param name="categories">类别集</param>
        /// <param name="visible"></param>
        /// <returns></returns>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, List<string> listStr, CategorySet categories, bool visible, BuiltInParameterGroup paramGroup = BuiltInParameterGroup.INVALID)
        {
            // Same steps as the list overload that takes a BuiltInCategory, but the caller
            // supplies the whole CategorySet, for example from GetBDCategorySet or with several
            // categories. One instance binding then covers all of them.
            bool isSucceed = false;
            InstanceBinding instanceBinding = null;
            instanceBinding = uiApp.Application.Create.NewInstanceBinding(categories);
            uiApp.Application.SharedParametersFilename = pathName;
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile();
            DefinitionGroup definitionGroup = null;
            definitionGroup = definitionFile.Groups.get_Item(gropeName);
            if (definitionGroup == null)
            {
                definitionGroup = definitionFile.Groups.Create(gropeName);
            }
            Definition definition = null;
            BindingMap bindingMap = uiApp.ActiveUIDocument.Document.ParameterBindings;
            foreach (string name in listStr)
            {
                definition = definitionGroup.Definitions.get_Item(name);
                if (definition == null)
                {
                    definition = UnifiedModified.GetDefinition(definitionGroup, name, ParameterType.Text, visible, true);//默认都是文本属性
                }
                if (!bindingMap.Contains(definition))
                {
                    if (paramGroup == BuiltInParameterGroup.INVALID)
                    {
                        isSucceed = bindingMap.Insert(definition, instanceBinding);
                    }
                    else
                    {
                        isSucceed = bindingMap.Insert(definition, instanceBinding, paramGroup);
                    }
                }
                else
                {
                    if (paramGroup == BuiltInParameterGroup.INVALID)
                    {
                        isSucceed = bindingMap.ReInsert(definition, instanceBinding);
                    }
                    else
                    {
                        isSucceed = bindingMap.ReInsert(definition, instanceBinding, paramGroup);
                    }
                }
                if (!isSucceed) break;
            }
            return isSucceed;
        }
        /// <summary>
        /// 设置类型参数
        /// </summary>
        /// <param name="uiApp">活动环境</param>
        /// <param name="pathName">共享参数的路径</param>
        /// <param name="gropeName">组名</param>
        /// <param name="paraName"></param>
        /// <param name="builtInCategory">内建的族类型</param>
        /// <param name="visible"></param>
        /// <returns></returns>
        public static bool SetTypeParameter(UIApplication uiApp, string pathName, string gropeName, string paraName, BuiltInCategory builtInCategory, bool visible, BuiltInParameterGroup paramGroup = BuiltInParameterGroup.INVALID, bool checkExisting = true)
        {
            // Type counterpart of the single-name SetInstanceParameter: it binds through a
            // TypeBinding, so the value belongs to the family type rather than to each placed
            // element.
            bool isSucceed = false;
            // The existence check looks only at the parameter name and category, not at the kind
            // of binding. An instance binding with the same name on this category therefore also
            // makes this return true without creating a type binding.
            if (checkExisting && SharedParameterIsAlreadyAdded(uiApp.ActiveUIDocument.Document, paraName, builtInCategory))
            {
                return true;
            }
            CategorySet categorySet = uiApp.Application.Create.NewCategorySet();
            Category category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(builtInCategory);
            categorySet.Insert(category);
            TypeBinding typeBinding = null;
            typeBinding = uiApp.Application.Create.NewTypeBinding(categorySet);
            uiApp.Application.SharedParametersFilename = pathName;
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile();
            DefinitionGroup definitionGroup = null;
            definitionGroup = definitionFile.Groups.get_Item(gropeName);
            if (definitionGroup == null)
            {
                definitionGroup = definitionFile.Groups.Create(gropeName);
            }
            Definition definition = null;
            definition = definitionGroup.Definitions.get_Item(paraName);
            if (definition == null)
            {
                definition = UnifiedModified.GetDefinition(definitionGroup, paraName, ParameterType.Text, visible, true);
            }
            if (paramGroup == BuiltInParameterGroup.INVALID)
            {
                isSucceed = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, typeBinding);
            }
            else
            {
                isSucceed = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, typeBinding, paramGroup);
            }

            return isSucceed;
        }
        /// <summary>
        /// 设置实例参数
        /// </summary>
        /// <param name="uiApp">活动环境</param>
        /// <param name="pathName">共享参数的路径</param>
        /// <param name="gropeName">组名</param>
        /// <param name="paraName"></param>
        /// <param name="builtInCategory">内建的族类型</param>
        /// <param name="visible"></param>
        /// <returns></returns>
        public static bool SetInstanceParameter(UIApplication uiApp, string pathName, string gropeName, string paraName, BuiltInCategory builtInCategory, bool visible)
        {
            // Overload without group or existence-check arguments. It uses Insert for a definition
            // not yet in the map and ReInsert for one already there, so an existing binding is
            // replaced by an instance binding for this one category.
            bool isSucceed = false;
            CategorySet categorySet = uiApp.Application.Create.NewCategorySet();
            Category category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(builtInCategory);
            categorySet.Insert(category);
            InstanceBinding instanceBinding = null;
            instanceBinding = uiApp.Application.Create.NewInstanceBinding(categorySet);
            uiApp.Application.SharedParametersFilename = pathName;
            DefinitionFile definitionFile = uiApp.Application.OpenSharedParameterFile();
            DefinitionGroup definitionGroup = null;
            definitionGroup = definitionFile.Groups.get_Item(gropeName);
            if (definitionGroup == null)
            {
                definitionGroup = definitionFile.Groups.Create(gropeName);
            }
            Definition definition = null;
            definition = definitionGroup.Definitions.get_Item(paraName);
            if (definition == null)
            {
                definition = UnifiedModified.GetDefinition(definitionGroup, paraName, ParameterType.Text, visible, true);
            }
            BindingMap bindingMap = uiApp.ActiveUIDocument.Document.ParameterBindings;
            // A missing binding map gives false, and nothing is bound.
            if (bindingMap == null) return isSucceed;
            if (!bindingMap.Contains(definition))
            {
                isSucceed = bindingMap.Insert(definition, instanceBinding);
            }
            else
            {
                isSucceed = bindingMap.ReInsert(definition, instanceBinding);
            }
            return isSucceed;
        }

        /// <summary>  
        /// 判断参数是否已存在  
        /// </summary>  
        /// <param name="doc">文档</param>  
        /// <param name="paraName">参数名称</param>  
        /// <param name="boundCategory">绑定的类型</param>  
        /// <returns>判断结果</returns>  
        private static bool SharedParameterIsAlreadyAdded(Document doc, string paraName, BuiltInCategory boundCategory)
        {
            // Walks every binding in the document. The result is true when a binding whose
            // definition name equals paraName exactly includes the given category.
            bool returnFlag = false;
            try
            {
                BindingMap map = doc.ParameterBindings;
                DefinitionBindingMapIterator it = map.ForwardIterator();
                while (it.MoveNext())
                {
                    // Only the inner category loop breaks, so scanning goes on through the
                    // remaining bindings after a hit; the flag stays true once set.
                    if (it.Key.Name.Equals(paraName))
                    {
                        ElementBinding elementBinding = it.Current as ElementBinding;
                        if (elementBinding != null)
                        {
                            CategorySet categoryset = elementBinding.Categories;
                            foreach (Category Category in categoryset)
                            {
                                // Built-in categories have element ids equal to their enum value,
                                // so comparing IntegerValue with the cast BuiltInCategory
                                // identifies the category.
                                if (Category.Id.IntegerValue.Equals((int)boundCategory))
                                {
                                    returnFlag = true;
                                    break;
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading the map is swallowed and the flag reached so far is
                // returned. A failure before a match therefore reads as "not added", and the
                // caller goes on to bind.
                ex.ToString();
            }
            return returnFlag;
        }

        /// <summary>  
        /// 获取类别集  
        /// </summary>  
        /// <param name="uiApp">活动环境</param>  
        /// <param name="builtInCategory">类别</param>  
        /// <returns>类别集</returns>  
        public static CategorySet GetBDCategorySet(UIApplication uiApp, BuiltInCategory builtInCategory)
        {
            // Builds a one-category set from the active document's categories, ready for
            // CreatElemBinding or the CategorySet overload of SetInstanceParameter.
            CategorySet categorySet = null;
            categorySet = uiApp.Application.Create.NewCategorySet();
            Category category = uiApp.ActiveUIDocument.Document.Settings.Categories.get_Item(builtInCategory);
            categorySet.Insert(category);
            return categorySet;
        }

        /// <summary>  
        /// 创建绑定  
        /// </summary>  
        /// <param name="uiApp">活动环境</param>  
        /// <param name="categorySet">类别集</param>  
        /// <param name="bindType">绑定类型</param>  
        /// <returns>绑定</returns>  
        public static ElementBinding CreatElemBinding(UIApplication uiApp, CategorySet categorySet, string bindType)
        {
            ElementBinding elementBd = null;
            // A null category set returns null before any binding is created.
            if (categorySet == null) return null;
            // Only the exact lowercase strings "type" and "instance" are recognised. "Type" or any
            // other text falls through the switch, and null is returned.
            switch (bindType)
            {
                case "type":
                    elementBd = uiApp.Application.Create.NewTypeBinding(categorySet);
                    break;
                case "instance":
                    elementBd = uiApp.Application.Create.NewInstanceBinding(categorySet);
                    break;
            }
            return elementBd;
        }

        /// <summary>  
        /// 打开共享参数文件  
        /// </summary>  
        /// <param name="uiApp">活动环境</param>  
        /// <param name="shareFilePath">共享参数路径</param>  
        /// <returns>共享参数文件</returns>  
        public static DefinitionFile OpenShareParamFile(UIApplication uiApp, string shareFilePath)
        {
            DefinitionFile defFile = null;
            // File.Exists returns false for null or empty text, so such paths and missing files
            // give null before the application setting is touched. A usable path replaces the
            // application's shared parameter file setting.
            if (!File.Exists(shareFilePath) || shareFilePath.Length <= 0) return null;
            uiApp.Application.SharedParametersFilename = shareFilePath;
            defFile = uiApp.Application.OpenSharedParameterFile();
            return defFile;
        }

        /// <summary>  
        /// 设置共享参数  
        /// </summary>  
        /// <param name="defineFile">共享参数文件</param>  
        /// <param name="elemBinding">绑定</param>  
        /// <param name="bgp">分组类别</param>  
        /// <returns>设置结果</returns>  
        public static bool SetShareParameter(UIApplication uiApp, DefinitionFile defineFile, string groupName, List<string> listParamName, ElementBinding elemBinding, BuiltInParameterGroup bgp)
        {
            // Binds each name in listParamName with one caller-built binding and one parameter
            // group. Definitions missing from the group are created as visible text parameters.
            bool boolReturn = false;
            DefinitionGroup definitionGroup = null;
            definitionGroup = defineFile.Groups.get_Item(groupName);
            if (definitionGroup == null)
            {
                definitionGroup = defineFile.Groups.Create(groupName);
            }
            Definition definition = null;
            foreach (string str in listParamName)
            {
                definition = definitionGroup.Definitions.get_Item(str);
                if (definition == null)
                {
                    definition = UnifiedModified.GetDefinition(definitionGroup, str, ParameterType.Text, true, true);
                }
                // Insert is used with no Contains check and no ReInsert branch, so a name already
                // bound in the document keeps its existing binding.
                boolReturn = uiApp.ActiveUIDocument.Document.ParameterBindings.Insert(definition, elemBinding, bgp);
                // Processing stops at the first failed insert. The result is true only if every
                // name was bound, and false for an empty list.
                if (!boolReturn) break;
            }
            return boolReturn;
        }

        /// <summary>
        /// 判断房间和风口是否匹配-通过边界线
        /// </summary>
        /// <param name="space"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static bool IsEqualBoundary(Space space, Room room)
        {
            // Decides whether a space and a room share the same outline. The result is true only
            // when both give the same number of boundary curves and every space curve has a room
            // curve with the same two end points, in either direction. A null space or room gives
            // false.
            bool sucessFull = false;
            if (space == null || room == null)
            {
                return sucessFull;
            }
            // Both outlines are taken with the same default boundary options, so they are computed
            // alike.
            IList<IList<BoundarySegment>> spaceList = space.GetBoundarySegments(new SpatialElementBoundaryOptions());
            IList<IList<BoundarySegment>> roomList = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            List<Curve> boundaryS = new List<Curve>();
            List<Curve> boundaryR = new List<Curve>();
            // All boundary loops are flattened into one list per side, so segments of inner loops
            // count alongside the outer loop.
            foreach (IList<BoundarySegment> segments in spaceList)
            {
                foreach (BoundarySegment segment in segments)
                {
                    boundaryS.Add(UnifiedModified.GetBoundarySegmentCurve(segment));
                }
            }

            foreach (IList<BoundarySegment> segments in roomList)
            {
                foreach (BoundarySegment segment in segments)
                {
                    boundaryR.Add(UnifiedModified.GetBoundarySegmentCurve(segment));
                }
            }
            // Example: a rectangular space and room with the same four corners give counts 4 and
            // 4, and each space edge finds its room edge, so the result is true. If one room edge
            // is split in two, counts of 4 and 5 make the result false whatever the curves are.
            // Two empty outlines give counts 0 and 0 and stay true.
            sucessFull = boundaryS.Count == boundaryR.Count;
            foreach (Curve curveS in boundaryS)
            {
                // End points are compared with IsAlmostEqualTo's tolerance. The second pairing
                // accepts a room curve that runs the opposite way, so a clockwise loop matches a
                // counter-clockwise one.
                if (!boundaryR.Any(curveR => (curveS.GetHYEndPoint(0).IsAlmostEqualTo(curveR.GetHYEndPoint(0)) && curveS.GetHYEndPoint(1).IsAlmostEqualTo(curveR.GetHYEndPoint(1)))
                    || (curveS.GetHYEndPoint(0).IsAlmostEqualTo(curveR.GetHYEndPoint(1)) && curveS.GetHYEndPoint(1).IsAlmostEqualTo(curveR.GetHYEndPoint(0)))))
                {
                    sucessFull = false;
                }
            }
            return sucessFull;
        }
        /// <summary>
        /// 在删除文字和标识的时候连带删除线管
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <param name="paraName"></param>
        public static void DeleteDLGroups(Document doc, Element elem, string paraName, bool isPipe)
        {
            // The named parameter of elem holds element ids separated by '*'. Every detail group
            // in the document whose id appears in that list is deleted, and nothing is deleted
            // when the parameter is missing or has no value.
            Parameter parameter = elem.GetParameter(paraName);
            ICollection<Element> groups = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);

            if (parameter != null && parameter.HasValue)
            {
                // Ids are compared as whole strings, so "1201*1305" deletes groups 1201 and 1305
                // but not 12010.
                List<string> listID = parameter.AsString().Split('*').ToList();
                foreach (Element element in groups)
                {
                    if (listID.Contains(element.Id.ToString()))
                    {
                        doc.DeleteElement(element);
                    }
                }
            }
        }

        public static void DeleteDLGroups(Document doc, Element elem, string paraName, string groupPara)
        {
            // Stricter variant: a group listed in elem's parameter is deleted only when its own
            // groupPara parameter, also '*'-separated, lists elem's id back. A listed group whose
            // text names other elements only is kept.
            Parameter parameter = elem.GetParameter(paraName);
            ICollection<Element> groups = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);

            if (parameter != null && parameter.HasValue)
            {
                List<string> listID = parameter.AsString().Split('*').ToList();
                foreach (Element element in groups)
                {
                    if (listID.Contains(element.Id.ToString()))
                    {
                        Parameter para = element.GetParameter(groupPara);
                        List<string> listStr = para.AsString().Split('*').ToList();
                        if (listStr.Contains(elem.Id.ToString()))
                            doc.DeleteElement(element);
                    }
                }
            }
        }

        public static void DeleteDLGroups(Document doc, Element elem, string paraName)
        {
            // Variant without the HasValue check: the stored text is read inside the loop, once
            // per detail group. A null text deletes nothing, and with no detail groups in the
            // document the parameter is never read.
            Parameter parameter = elem.GetParameter(paraName);
            ICollection<Element> groups = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);
            foreach (Element element in groups)
            {
                string str = parameter.AsString();
                if (str != null)
                {
                    // The raw parameter text is split on '*' and each part is compared with the
                    // whole id, so an id inside a longer id does not count as a match.
                    if (str.Split('*').Contains(element.Id.ToString()))
                    {
                        doc.DeleteElement(element);
                    }
                }
            }
        }

        /// <summary>
        /// 获取关联文件
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<string> GetLinkFilePaths(Document doc)
        {
            // Returns the user-visible absolute paths of every Revit link the document references.
            // Other external references, such as CAD links, are dropped by the type test.
            HYDocument hyDocument = new HYDocument(doc);
            List<string> linkPaths = new List<string>();

            foreach (ElementId elemId in ExternalFileUtils.GetAllExternalFileReferences(doc))
            {

                // Only ids whose element reports an external file reference are read further.
                if (hyDocument.GetElement(elemId).IsExternalFileReference())
                {
                    ExternalFileReference extFileReference = hyDocument.GetElement(elemId).GetExternalFileReference();

                    if (ExternalFileReferenceType.RevitLink == extFileReference.ExternalFileReferenceType)
                    {
                        // GetAbsolutePath gives a ModelPath, which
                        // ConvertModelPathToUserVisiblePath turns into an ordinary path string.
                        linkPaths.Add(ModelPathUtils.ConvertModelPathToUserVisiblePath(extFileReference.GetAbsolutePath()));
                    }
                }
            }
            return linkPaths;
        }

        /// <summary>
        /// 修改关联文件使得房间边界线关联
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool SetLinkRoomBoundary(Document doc)
        {
            // For the type of each Revit link instance in the document, sets the rooms-and-spaces
            // parameter to 1 to make the link room-bounding. Several instances of one link type
            // set the same type again. Setting a parameter changes the document, so the caller
            // needs an open transaction.
            HYDocument hyDoc = new HYDocument(doc);
            bool succeed = false;
            var col =HYElementFilter.GetElementsOfType(doc,typeof(Instance), BuiltInCategory.OST_RvtLinks);
            foreach (Element element in col)
            {
                var instance = element as Instance;
                if (instance == null)
                {
                    // The loop ends at the first element that is not an Instance, and later links
                    // are left unchanged.
                    break;
                }
                var revitLinkType = hyDoc.GetElement(instance.GetTypeId()) as RevitLinkType;
                //修改状态
                var parameter = revitLinkType.get_Parameter(BuiltInParameter.RVT_LINK_ROOMS_AND_SPACE_PARAM);
                parameter.Set(1);
            }
            return succeed;
        }

        public static void AddWallThickness(Document doc, WallType wallType, double dWidth)
        {
            // Same steps as ChangeThickness, but an existing insulation layer is thickened by the
            // given width instead of set to it. When no insulation layer exists, a new one of that
            // width is added, so both methods give the same result in that case.
            Transaction transaction = new Transaction(doc, "修改保温层厚度");

            try
            {
                transaction.Start();
                // The 5 mm floor applies to the increment, so asking for 2 mm adds 5 mm.
                if (dWidth < 5) dWidth = 5;
                CompoundStructure structure = wallType.GetCompoundStructure();
                bool bExist = false;
                IList<CompoundStructureLayer> layers = structure.GetLayers();
                foreach (CompoundStructureLayer layer in layers)
                {
                    if (layer.Function == MaterialFunctionAssignment.Insulation)
                    {
                        bExist = true;
                        // Example: a 30 mm layer is 30/304.8 ft; adding 50 mm gives 80/304.8,
                        // about 0.262 ft, which is 80 mm.
                        layer.Width += dWidth / 304.8;
                    }
                }
                if (!bExist)
                {
                    // 创建隔热层
                    CompoundStructureLayer instRT = new CompoundStructureLayer();
                    instRT.Function = (MaterialFunctionAssignment)MaterialFunctionAssignment.Insulation;
                    FilteredElementCollector colMat = new FilteredElementCollector(doc);
                    colMat.OfClass(typeof(Autodesk.Revit.DB.Material));
                    FilteredElementIterator itMat = colMat.GetElementIterator();
                    itMat.Reset();
                    while (itMat.MoveNext())
                    {
                        Material mat = itMat.Current as Material;
                        // As in ChangeThickness, the first material whose name contains the fixed
                        // fragment is used, and the default material id stays when none matches.
                        if (mat.Name.Contains("隔热层"))
                        {
                            instRT.MaterialId = mat.Id;
                            break;
                        }
                    }
                    instRT.Width = dWidth / 304.8;
                    layers.Insert(0, instRT);
                }
                structure.SetLayers(layers);
                wallType.SetCompoundStructure(structure);

                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.RollBack();
                // A failure rolls back the transaction, so the wall type keeps its old layers, and
                // the exception is passed on to the caller.
                throw ex;
            }
        }
    }
}
