/*
 * Maps the XML of two configuration pallets, languages and workflow, to objects. Both root types
 * read an element named "root" with no namespace, so the type the caller picks decides which one
 * is read, not the XML. The nested classes follow the child elements one to one.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZALRANEX.Plugin;

namespace ZALVETIX.Schema.ConfigurationPallet
{
    /// <summary>
    /// The languages pallet ("ZALRANEX-PIM_Settings_Translations"): one lang element per language,
    /// read from the root element ConfigurationPallet builds.
    /// </summary>
    [XmlRoot("root")]
    public class SettingsLang : IConfigurationPalletObject
    {
        /// <summary>
        /// Each lang element directly under root becomes one entry, in document order. The list
        /// starts empty, so a root with no lang gives an empty list.
        /// </summary>
        [XmlElement("lang")]
        public List<Lang> langs { get; set; } = new List<Lang>();
    }

    public class Lang
    {
        /// <summary>
        /// Read from attributes, e.g. &lt;lang tag="..." name="..."/&gt;.
        /// </summary>
        [XmlAttribute]
        public string tag { get; set; }

        [XmlAttribute]
        public string name { get; set; }
    }

    /// <summary>
    /// The workflow pallet ("ZALRANEX-PIM_Settings_Workflow"): life-cycle and working states of
    /// pallets and units and the states given to new and duplicated pallets.
    /// </summary>
    [XmlRoot("root")]
    public class WorkflowSettings : IConfigurationPalletObject
    {
        /// <summary>
        /// Read from child elements named pallet and unit.
        /// </summary>
        public WorkflowSettingsPallet pallet { get; set; }

        public WorkflowSettingsUnit unit { get; set; }
    }

    public class WorkflowSettingsPallet
    {
        /// <summary>
        /// Repeated lifeCycleState elements sit directly under pallet, with no wrapper element.
        /// </summary>
        [XmlElement("lifeCycleState")]
        public List<WorkflowSettingsLifeCycleState> lifeCycleStates { get; set; }

        [XmlElement("workingState")]
        public List<WorkflowSettingsWorkingState> workingStates { get; set; }

        public WorkflowSettingsPalletDefaultValues defaultValues { get; set; }
    }

    /// <summary>
    /// Units carry working states only, with no life-cycle states or default values.
    /// </summary>
    public class WorkflowSettingsUnit
    {
        [XmlElement("workingState")]
        public List<WorkflowSettingsWorkingState> workingStates { get; set; }
    }

    public class WorkflowSettingsPalletDefaultValues
    {
        public WorkflowSettingsPalletDefaultValuesData newPallet { get; set; }

        public WorkflowSettingsPalletDefaultValuesData duplicatePallet { get; set; }
    }

    /// <summary>
    /// Both states are given by their name attribute.
    /// </summary>
    public class WorkflowSettingsPalletDefaultValuesData
    {
        public WorkflowSettingsLifeCycleState lifeCycleState { get; set; }

        public WorkflowSettingsWorkingState workingState { get; set; }
    }

    public class WorkflowSettingsLifeCycleState
    {
        [XmlAttribute]
        public string name { get; set; }
    }

    public class WorkflowSettingsWorkingState
    {
        [XmlAttribute]
        public string name { get; set; }
    }
}
