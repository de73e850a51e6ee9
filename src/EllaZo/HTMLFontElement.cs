/*
 * Models a font element as a container with the fixed tag name "font". Each property reads or
 * writes a named attribute through the inherited attribute helpers, so the class keeps no values
 * of its own.
 */
namespace EllaZo
{
    /// <summary>
    /// Summary description for HTMLFontElement.
    /// </summary>
    public class HTMLFontElement : HTMLContainer
    {
        /// <summary>
        /// Only the tag name is fixed here; child handling comes from HTMLContainer.
        /// </summary>
        public override string TagName
        {
            get
            {
                return "font";		
            }
            
        }
        
        //    These do not appear in the spec
        public string Color
        {
            get 
            {
                return this.GetAttribute("color");
            }
            set {
                this.SetAttribute("color", value);
            }
        }
        /// <summary>
        /// This goes through the boolean attribute helpers rather than the string ones, so callers
        /// work with a bool instead of attribute text.
        /// </summary>
        public bool Disabled
        {
            get 
            {
                return this.GetBoolAttribute("disabled");
            }
            set {
                this.SetBoolAttribute("disabled", value);
            }
        }
        public string Face 
        {
            get 
            {
                return this.GetAttribute("face");
            }
            set {
                this.SetAttribute("face", value);
            }
        }
        /// <summary>
        /// The size is handled as plain text, with no parsing or range check in this class.
        /// </summary>
        public string Size 
        {
            get 
            {
                return this.GetAttribute("size");
            }
            set {
                this.SetAttribute("size", value);
            }
        }
    }
}
