/*
 * Turns a suite configuration XML document into the Suite object model. Callers find the root with
 * GetSuiteNode and then run the Process methods on it: setup options, transport, applications with
 * their report groups, pages and sources, and the schedule steps. Many attribute values go through
 * PropertyResolver against the owning object before use. Tags that are unknown or lack a required
 * attribute are reported through ErrorHandler.Warning and skipped, so the rest of the file still
 * loads. Transports, data sources and custom properties are created by TypeActivator from an
 * assembly and a suffixed type name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Zalnofen.Core.Configuration.Property;
using Zalnofen.Core.Configuration.Report;
using Zalnofen.Core.Configuration.Transport;
using Zalnofen.Core.Globalization;
using Zalnofen.Core.Utils;

namespace Zalnofen.Core.Configuration
{
    public static class XmlToSuite
    {
        /// <summary>
        /// Maps a child tag under Page to the method that builds that source; it is filled once in
        /// the static constructor, read by ProcessPageNode, and matches tags exactly and
        /// case-sensitively.
        /// </summary>
        private static readonly Dictionary<string, SourceProcessFunc> _sourceHandlers;

        private const string SuiteTag = "Suite";
        private const string SuitePartTag = "SuitePart";
        private const string ApplicationTag = "Application";
        private const string PropertiesTag = "Properties";
        private const string PropertyTag = "Property";
        private const string RegPropertyTag = "RegistryProperty";
        private const string CustomPropertyTag = "CustomProperty";
        private const string OptionTag = "Option";
        private const string SetupTag = "Setup";
        private const string ScheduleTag = "Schedule";
        private const string StepTag = "Step";
        private const string TransportTag = "Transport";
        private const string ReportTag = "Report";
        private const string GroupTag = "Group";
        private const string PageTag = "Page";
        private const string FileSourceTag = "File";
        private const string InfoSourceTag = "Info";
        private const string TempSourceTag = "Temp";
        private const string DataSourceTag = "Data";
        private const string TableSourceTag = "Table";

        private const string NameAttr = "name";
        private const string CaptionAttr = "caption";
        private const string PartialAttr = "partial";
        private const string ValueAttr = "value";
        private const string KeyAttr = "key";
        private const string AssemblyAttr = "assembly";
        private const string PathAttr = "path";

        /// <summary>
        /// A builder gets the object whose properties resolve its attributes plus the source's
        /// node, and returns null when the node can't produce a source.
        /// </summary>
        private delegate ISource SourceProcessFunc(ReportableObject owner, XmlNode node);

        static XmlToSuite()
        {
            _sourceHandlers = new Dictionary<string, SourceProcessFunc>
                                  {
                                      {FileSourceTag, ProcessFileSourceNode},
                                      {InfoSourceTag, ProcessInfoSourceNode},
                                      {TempSourceTag, ProcessTempSourceNode},
                                      {DataSourceTag, ProcessDataSourceNode},
                                      {TableSourceTag, ProcessTableSourceNode}
                                  };
        }

        public static XmlNode GetSuiteNode(XmlDocument xmlDocument, bool part)
        {
            XmlNode suiteNode = null;

            // part selects SuitePart instead of Suite; only the first match anywhere in the
            // document is used, and null comes back when there is none.
            XmlNodeList elements = xmlDocument.GetElementsByTagName(part ? SuitePartTag : SuiteTag);
            if (elements.Count != 0)
                suiteNode = elements[0];

            return suiteNode;
        }

        public static string GetSuiteNodeName(XmlNode xmlNode)
        {
            // Gives an empty string, not null, when the node or its name attribute is missing.
            string result = string.Empty;

            if ((xmlNode != null) && (xmlNode.Attributes[NameAttr] != null))
                result = xmlNode.Attributes[NameAttr].Value;

            return result;
        }

        public static T CreateReportableObjectFromXml<T>(XmlNode xmlNode, ReportableObject parent, IDictionary<string, string> predefProp) where T : ReportableObject, new()
        {
            var reportableObject = new T {Parent = parent};

            // Name and caption are copied raw here, not through PropertyResolver as group and page
            // names are.
            if (xmlNode.Attributes[NameAttr] != null)
                reportableObject.Name = xmlNode.Attributes[NameAttr].Value;
            if (xmlNode.Attributes[CaptionAttr] != null)
                reportableObject.Caption = xmlNode.Attributes[CaptionAttr].Value;
            // Properties from higher sources which override the same properties from lower sources
            if (predefProp != null)
                foreach (var kvp in predefProp)
                    reportableObject.Properties.Add(kvp.Key, kvp.Value);
            // Seeding runs first, so a Properties child with the same name and a non-empty value
            // is assigned after the seeded entry.
            ProcessPropertiesNode(reportableObject, xmlNode);
            return reportableObject;
        }

        public static Options GetOptionsForNode(ReportableObject owner, XmlNode xmlNode)
        {
            IDictionary<string, string> res = new Dictionary<string, string>();
            // Only direct Option children count; one lacking name or value is dropped silently,
            // and a repeated name keeps the last value, e.g. x=1 then x=2 leaves x = 2.
            XmlNodeList list = xmlNode.SelectNodes(OptionTag);
            if (list != null)
                foreach (XmlNode child in list)
                    if ((child.Attributes[NameAttr] != null) && (child.Attributes[ValueAttr] != null))
                        res[child.Attributes[NameAttr].Value] = PropertyResolver.ResolveValue(owner, child.Attributes[ValueAttr].Value);

            return new Options(res);
        }

        public static bool ProcessSetupNode(Suite suite, XmlNode xmlNode)
        {
            XmlNodeList list = xmlNode.SelectNodes(SetupTag);
            // Only the first Setup child is used; with none, suite.Options keeps its old value.
            if ((list != null) && (list.Count != 0))
                suite.Options = GetOptionsForNode(suite, list[0]);
            bool partial = false;
            // partial is read from the suite node itself and is true only for the exact text
            // "yes"; "Yes" or "true" give false.
            if (xmlNode.Attributes[PartialAttr] != null)
                partial = (xmlNode.Attributes[PartialAttr].Value == "yes");
            return partial;
        }

        public static void ProcessTransportNode(Suite suite, XmlNode xmlNode)
        {
            var xmlNodeList = xmlNode.SelectNodes(TransportTag);
            if ((xmlNodeList == null) || (xmlNodeList.Count == 0)) return;
            var assembly = string.Empty;
            var name = string.Empty;
            var transportNode = xmlNodeList[0];
            if (transportNode.Attributes[AssemblyAttr] != null)
                assembly = transportNode.Attributes[AssemblyAttr].Value;
            if (transportNode.Attributes[NameAttr] != null)
                name = transportNode.Attributes[NameAttr].Value;
            // Without a name nothing changes; without an assembly the type is looked up in the
            // assembly running this code.
            if (string.IsNullOrEmpty(name)) return;
            if (string.IsNullOrEmpty(assembly)) assembly = Assembly.GetExecutingAssembly().Location;
            // The tag is appended to the name, so name="Mail" asks for MailTransport.
            ITransport transport = TypeActivator.Activate<ITransport>(assembly, name + TransportTag);
            // If activation yields null, suite.Transport keeps its old value.
            if (transport == null) return;
            // The transport's options are resolved against the suite, not the transport.
            transport.Options = GetOptionsForNode(suite, transportNode);
            suite.Transport = transport;
        }

        public static void ProcessPropertiesNode(ReportableObject owner, XmlNode xmlNode)
        {
            // The path selects every element child of every Properties child, so several
            // Properties blocks are merged in document order.
            XmlNodeList propertiesNodeList = xmlNode.SelectNodes(string.Format("{0}/*", PropertiesTag));
            if (propertiesNodeList == null)
                return;

            foreach (XmlNode node in propertiesNodeList)
            {
                string handlerType = node.Name;
                string propertyName;
                if (node.Attributes[NameAttr] != null)
                    propertyName = node.Attributes[NameAttr].Value;
                else
                {
                    ErrorHandler.Warning(Locale.Strings.WMissedAttribute, NameAttr);
                    // A property without a name is skipped whatever its kind.
                    continue;
                }

                IPropertyHandler handler = null;
                // Each kind needs its own attributes: Property needs value, RegistryProperty key
                // and value, CustomProperty assembly and value; if one is missing, no handler is
                // made and nothing is reported.
                if (handlerType.Equals(PropertyTag))
                {
                    if (node.Attributes[ValueAttr] != null)
                        handler = new PropertyHandler(owner, node.Attributes[ValueAttr].Value);
                }
                else if (handlerType.Equals(RegPropertyTag))
                {
                    if ((node.Attributes[KeyAttr] != null) && (node.Attributes[ValueAttr] != null))
                        handler = new RegPropertyHandler(owner, node.Attributes[KeyAttr].Value, node.Attributes[ValueAttr].Value);
                }
                else if (handlerType.Equals(CustomPropertyTag))
                {
                    if ((node.Attributes[AssemblyAttr] != null) && (node.Attributes[ValueAttr] != null))
                    {
                        var options = GetOptionsForNode(owner, node);
                        // The type name is value plus "Property", e.g. value="Version" gives
                        // VersionProperty, and the handler gets the node's Option children.
                        handler = new CustomPropertyHandler(owner, node.Attributes[AssemblyAttr].Value, node.Attributes[ValueAttr].Value + PropertyTag, options);
                    }
                }
                else
                {
                    ErrorHandler.Warning(Locale.Strings.WInvalidPropertyTag, handlerType);
                }

                if (handler != null)
                {
                    string propertyValue = handler.GetValue();
                    // An empty or null result leaves any earlier value for that name in place; a
                    // non-empty one replaces it, so later entries win.
                    if (!string.IsNullOrEmpty(propertyValue))
                        owner.Properties[propertyName] = propertyValue;
                }
            }
        }

        public static void ProcessApplicationsNode(Suite suite, XmlNode parentNode, string appName)
        {
            XmlNodeList appNodeList = parentNode.SelectNodes(ApplicationTag);
            if (appNodeList == null) return;
            foreach (XmlNode appNode in appNodeList)
            {
                // Applications get the suite as parent and no seeded properties.
                var app = CreateReportableObjectFromXml<ReportableObject>(appNode, suite, null);
                if (app == null) continue;
                // On a duplicate name the earlier entry is dropped and the new one, with its report
                // groups, is added at the end.
                for (var i = 0; i < suite.Applications.Count; i++)
                    if (suite.Applications[i].Name.Equals(app.Name))
                    {
                        suite.Applications.RemoveAt(i);
                        ErrorHandler.Warning(Locale.Strings.WDuplicatedAppName, app.Name);
                        break;
                    }
                // Report groups are read before the application joins the list.
                ProcessReportNode(app, appNode);
                suite.Applications.Add(app);
                // Reading stops at the first application whose name matches appName exactly, which
                // becomes SelectedApplication. Application nodes after it are not read at all.
                // When none matches, the selection is left unchanged.
                if (!app.Name.Equals(appName)) continue;
                suite.SelectedApplication = app;
                break;
            }
        }

        public static void ProcessReportNode(ReportableObject owner, XmlNode xmlNode)
        {
            // Groups from every Report child are gathered and appended to owner.Groups in document
            // order.
            XmlNodeList reportNodeList = xmlNode.SelectNodes(string.Format("{0}/{1}", ReportTag, GroupTag));
            if (reportNodeList == null)
                return;
            foreach (XmlNode reportNode in reportNodeList)
            {
                string name = string.Empty;
                string caption = string.Empty;
                if (reportNode.Attributes[NameAttr] != null)
                    name = PropertyResolver.ResolveValue(owner, reportNode.Attributes[NameAttr].Value);
                if (reportNode.Attributes[CaptionAttr] != null)
                    caption = PropertyResolver.ResolveValue(owner, reportNode.Attributes[CaptionAttr].Value);
                // The check is on the resolved name, so a name that resolves to empty is refused
                // with the same missed-attribute warning.
                if (!string.IsNullOrEmpty(name))
                {
                    var group = new Configuration.Report.Group {Name = name, Caption = caption};
                    ProcessGroupNode(owner, reportNode, group);
                    owner.Groups.Add(group);
                }
                else
                {
                    ErrorHandler.Warning(Locale.Strings.WMissedAttribute, NameAttr);
                }
            }
        }

        private static void ProcessGroupNode(ReportableObject owner, XmlNode xmlNode, Configuration.Report.Group group)
        {
            // ChildNodes also holds comment and text nodes; their names, such as "#comment", are
            // not Page, so they only raise a warning.
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                if (!node.Name.Equals(PageTag))
                {
                    ErrorHandler.Warning(Locale.Strings.WInvalidGroupTag, node.Name);
                    continue;
                }

                string name = string.Empty;
                string caption = string.Empty;
                if (node.Attributes[NameAttr] != null)
                    name = PropertyResolver.ResolveValue(owner, node.Attributes[NameAttr].Value);
                if (node.Attributes[CaptionAttr] != null)
                    caption = PropertyResolver.ResolveValue(owner, node.Attributes[CaptionAttr].Value);
                // Unlike groups, pages are kept even with an empty name.
                var page = new Page {Name = name, Caption = caption};
                ProcessPageNode(owner, node, page);
                group.Pages.Add(page);
            }
        }

        private static ISource ProcessFileSourceNode(ReportableObject owner, XmlNode node)
        {
            string path = string.Empty;
            if (node.Attributes[PathAttr] != null)
                path = PropertyResolver.ResolveValue(owner, node.Attributes[PathAttr].Value);
            // The check comes after resolution, so a path that resolves to empty is refused as
            // missing.
            if (string.IsNullOrEmpty(path))
            {
                ErrorHandler.Warning(Locale.Strings.WMissedAttribute, PathAttr);
                return null;
            }
            ISource source = new FileSource(path);
            SetCaption(owner, source, node);
            return source;
        }

        private static ISource ProcessInfoSourceNode(ReportableObject owner, XmlNode node)
        {
            string path = string.Empty;
            if (node.Attributes[PathAttr] != null)
                path = PropertyResolver.ResolveValue(owner, node.Attributes[PathAttr].Value);
            if (string.IsNullOrEmpty(path))
            {
                ErrorHandler.Warning(Locale.Strings.WMissedAttribute, PathAttr);
                return null;
            }
            // Same rules as File sources; only the created type differs.
            ISource source = new InfoSource(path);
            SetCaption(owner, source, node);
            return source;
        }

        private static ISource ProcessTableSourceNode(ReportableObject owner, XmlNode node)
        {
            // Table sources have no required attribute; their settings come only from Option
            // children.
            var options = GetOptionsForNode(owner, node);
            var source = new TableSource {Options = options};
            SetCaption(owner, source, node);
            return source;
        }

        private static ISource ProcessDataSourceNode(ReportableObject owner, XmlNode node)
        {
            if (node.Attributes[NameAttr] == null)
            {
                ErrorHandler.Warning(Locale.Strings.WMissedAttribute, NameAttr);
                return null;
            }
            // The name is used as written, while the assembly goes through PropertyResolver.
            string name = node.Attributes[NameAttr].Value;
            string assembly = string.Empty;
            if (node.Attributes[AssemblyAttr] != null)
                assembly = PropertyResolver.ResolveValue(owner, node.Attributes[AssemblyAttr].Value);
            var options = GetOptionsForNode(owner, node);
            // The type name is name plus "Source", e.g. name="Sql" gives SqlSource. An absent
            // assembly is passed on as an empty string, with no default as for transports. A null
            // result is returned and the page skips it.
            var source = TypeActivator.Activate<IDataSource>(assembly, name + "Source");
            if (source == null) return source;
            source.Options = options;
            SetCaption(owner, source, node);
            return source;
        }

        private static void SetCaption(ReportableObject owner, ISource source, XmlNode node)
        {
            // Caption stays unset when the attribute is missing.
            if (node.Attributes[CaptionAttr] != null)
                source.Caption = PropertyResolver.ResolveValue(owner, node.Attributes[CaptionAttr].Value);
        }

        private static ISource ProcessTempSourceNode(ReportableObject owner, XmlNode node)
        {
            if (node.Attributes[NameAttr] == null)
            {
                ErrorHandler.Warning(Locale.Strings.WMissedAttribute, NameAttr);
                return null;
            }
            // The name is lowercased by current culture rules and not resolved, so "Log" and "LOG"
            // give the same value.
            ISource source = new TempSource(node.Attributes[NameAttr].Value.ToLower());
            SetCaption(owner, source, node);
            return source;
        }

        private static void ProcessPageNode(ReportableObject owner, XmlNode xmlNode, Page page)
        {
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                // Exact tag lookup; unknown children, comment nodes included, are warned about and
                // skipped.
                if (!_sourceHandlers.ContainsKey(node.Name))
                {
                    ErrorHandler.Warning(Locale.Strings.WInvalidSourceTag, node.Name);
                    continue;
                }
                SourceProcessFunc sourceProcessFunc = _sourceHandlers[node.Name];

                if (sourceProcessFunc == null) continue;
                ISource source = sourceProcessFunc(owner, node);
                // Builders that return null add nothing, so a page can end up with fewer sources
                // than child nodes, or none.
                if (source != null)
                    page.Sources.Add(source);
            }
        }

        public static void ProcessScheduleNode(Suite suite, XmlNode suiteNode)
        {
            // With no Schedule/Step children, a warning is given and suite.Steps is left
            // untouched.
            XmlNodeList elements = suiteNode.SelectNodes(string.Format("{0}/{1}", ScheduleTag, StepTag));
            if ((elements == null) || (elements.Count == 0))
            {
                ErrorHandler.Warning(Locale.Strings.WEmptySchedule);
                return;
            }

            foreach (XmlNode stepNode in elements)
            {
                if (stepNode.Attributes[NameAttr] != null)
                {
                    // The step name is taken raw while its assembly is resolved against the suite;
                    // steps are appended in document order.
                    var stepName = stepNode.Attributes[NameAttr].Value;
                    var stepAssembly = string.Empty;
                    if (stepNode.Attributes[AssemblyAttr] != null)
                        stepAssembly = PropertyResolver.ResolveValue(suite, stepNode.Attributes[AssemblyAttr].Value);
                    var stepOptions = GetOptionsForNode(suite, stepNode);
                    suite.Steps.Add(new Step(stepName, stepAssembly, stepOptions));
                }
                else
                {
                    ErrorHandler.Warning(Locale.Strings.WMissedAttribute, NameAttr);
                }
            }
        }
    }
}
