/*
 * Plain models held by the app state: a version change-log entry, a PIN record, pepper and hash
 * data for a client, a user-editable setting and to-do counts. Only the setting model has
 * behaviour: its short names forward to the Parameter... properties, its value setters record
 * edits, and it can be copied so that a page edits copies instead of the originals.
 */
using System;
using pE.Utility;

namespace pE.Services.AppState
{
    public class AppStateModelBase
    {
        public AppStateModelBase() { }
    }

    public class VersionChangeLog
    {
        public string Date { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string ChangeLog { get; set; } = string.Empty;
    }

    public class PinsModel
    {
        public string Pin { get; set; } = string.Empty;
        /// <summary>
        /// Each new instance gets a fresh random GUID string as its default; assigning the property
        /// replaces it.
        /// </summary>
        public string Nonce { get; set; } = Guid.NewGuid().ToString();
        public string EmailHash { get; set; } = string.Empty;
    }

    public class PepperClientInfo
    {
        public byte[]? ApplicationNamePepper;
        public string? PasHash;
        public string? AccountHash;
    }

    /// <summary>
    /// A setting the user can edit. The page reads it under the short names (ParaName, ValStr, ...),
    /// which stand for the Parameter... properties; Changed tells that ValStr or ValBool was set to
    /// another value.
    /// </summary>
    public class SettingMetadataModel : ICloneable
    {
        public string ParameterName { get; set; } = string.Empty;
        public string ParameterStringValue { get; set; } = string.Empty;
        public bool ParameterBoolValue { get; set; } = false;
        public string ParameterTemplateValue { get; set; } = string.Empty;
        public string ParameterType { get; set; } = string.Empty;
        public string ParameterHtmlElement { get; set; } = string.Empty;
        public string Label { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;

        public string ParaName { get => ParameterName; set => ParameterName = value; }
        /// <summary>
        /// Changed is combined with |=, so writing the old value back does not clear it; only
        /// ResetChanged does. Writing ParameterStringValue directly leaves the flag alone.
        /// </summary>
        public string ValStr { get => ParameterStringValue; set { Changed |= value != ParameterStringValue; ParameterStringValue = value; } }
        public bool ValBool { get => ParameterBoolValue; set { Changed |= value != ParameterBoolValue; ParameterBoolValue = value; } }
        public string ValTempl { get => ParameterTemplateValue; set => ParameterTemplateValue = value; }
        /// <summary>
        /// An empty or unknown ParameterType reads as STRING_INPUT; the setter stores the enum
        /// name.
        /// </summary>
        public SETTINGS_TYPE ParaType { get => Enum.TryParse(ParameterType, out SETTINGS_TYPE type) ? type : SETTINGS_TYPE.STRING_INPUT; set => ParameterType = value.ToString(); }
        public string Desc { get => Description; set => Description = value; }
        public bool Changed { get; private set; }

        public void ResetChanged() => Changed = false;

        /// <summary>
        /// The shallow copy also carries Changed over; every member is a string or bool, so editing
        /// a clone's values leaves the source unchanged.
        /// </summary>
        public object Clone() => MemberwiseClone();
    }

    public class TodoCountModel
    {
        public int Top { get; set; } = 0;
        public int CountFilter { get; set; }
        public int CountAll { get; set; }
    }
}
