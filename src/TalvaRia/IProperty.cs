/*
 * Defines how objects save and restore named settings. An IPropertyable is handed an
 * IPropertyPackage: LoadProperties reads values through the package's typed Get methods, and
 * SaveProperties writes them through its Set methods. Both methods return a bool. Value types,
 * colors, enums, fonts and dates travel with a default value, while strings, long strings, binary
 * data and value-text collections do not.
 */
using System;
using System.Drawing;
using System.Windows.Forms.Design;

namespace TalvaRia
{
    /// <summary>
    /// Name-keyed store of typed values in which each getter is matched by a setter for the same
    /// type.
    /// </summary>
    public interface IPropertyPackage
    {
        bool FromUI { get;}
        /// <summary>
        /// Takes the same name that the getters and setters use.
        /// </summary>
        bool HasModified(string vName);

        /// <summary>
        /// Each typed getter takes a name and, for these types, a DefaultValue of the same type as
        /// its result.
        /// </summary>
        byte GetByte(string vName, byte DefaultValue);
        char GetChar(string vName, char DefaultValue);
        bool GetBoolean(string vName, bool DefaultValue);
        /// <summary>
        /// Unlike the getters above, these take only a name and no default.
        /// </summary>
        string GetString(string vName);
        int GetInteger(string vName, int DefaultValue);
        float GetSingle(string vName, float DefaultValue);
        double GetDouble(string vName, double DefaultValue);
        decimal GetDecimal(string vName, decimal DefaultValue);
        System.DateTime GetDateTime(string vName, System.DateTime DefaultValue);
        System.Drawing.Color GetColor(string vName, System.Drawing.Color DefaultValue);
        byte[] GetBinary(string vName);
        TalneRia.ValueTextCollection GetValueTextCollection(string vName);
        string GetLongString(string vName);
        System.Enum GetEnum(string vName, System.Enum DefaultValue);
        System.Drawing.Font GetFont(string vName, System.Drawing.Font DefaultValue);

        // Setting Property
        void SetByte(string vName, byte vValue, byte DefaultValue);
        /// <summary>
        /// Setters mirror the getters, and those for defaulted types receive both the new value and
        /// the default.
        /// </summary>
        void SetChar(string vName, char vValue, char DefaultValue);
        void SetBoolean(string vName, bool vValue, bool DefaultValue);
        void SetString(string vName, string vValue);
        void SetInteger(string vName, int vValue, int DefaultValue);
        void SetSingle(string vName, float vValue, float DefaultValue);
        void SetDouble(string vName, double vValue, double DefaultValue);
        void SetDecimal(string vName, decimal vValue, decimal DefaultValue);
        void SetDateTime(string vName, System.DateTime vValue, System.DateTime DefaultValue);
        void SetColor(string vName, System.Drawing.Color vValue, System.Drawing.Color DefaultValue);
        void SetBinary(string vName, byte[] vValue);
        void SetValueTextCollection(string vName, TalneRia.ValueTextCollection vValue);
        void SetLongString(string vName, string vValue);
        void SetEnum(string vName, System.Enum vValue, System.Enum DefaultValue);
        void SetFont(string vName, System.Drawing.Font vValue, System.Drawing.Font DefaultValue);
    }

    /// <summary>
    /// Implemented by objects that load their state from a package and save it back to one.
    /// </summary>
    public interface IPropertyable
    {
        /// <summary>
        /// Takes the package as the source of values, and the bool reports the outcome.
        /// </summary>
        bool LoadProperties(IPropertyPackage Loader);
        bool SaveProperties(IPropertyPackage Saver);
    }
    /// <summary>
    /// 属性事件
    /// </summary>
    public delegate void PropertyListItemHandler(PropertyList list, PropertyListItem item);

}
