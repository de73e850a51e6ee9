/*
 * Models a frame element as a non-container element with the fixed tag name "frame". Every
 * property maps straight to one attribute of the same lowercase name through the inherited
 * GetAttribute and SetAttribute. No property here uses the boolean helpers, so callers always pass
 * and receive attribute text.
 */
namespace EllaZo
{

    /// <summary>
    /// Summary description for HTMLFrameElement.
    /// </summary>
    public class HTMLFrameElement : HTMLElement
    {
        /// <summary>
        /// Unlike the font and heading classes, this derives from HTMLElement rather than
        /// HTMLContainer.
        /// </summary>
        public override string TagName
        {
            get
            {
                return "frame";
            }
            
        }
		
       // These do not appear in the spec
        public string BorderColor 
        {
            get 
            {
                return this.GetAttribute("bordercolor");
            }
            set 
            {
                this.SetAttribute("bordercolor", value);
            }
        }
        /// <summary>
        /// The value is kept as a string, so the class does no conversion or validation of it.
        /// </summary>
        public string FrameBorder 
        {
            get 
            {
                return this.GetAttribute("frameborder");
            }
            set 
            {
                this.SetAttribute("frameborder", value);
            }
        }
        /// <summary>
        /// Height is text rather than a number, so units or percentages pass through as given.
        /// </summary>
        public string Height 
        {
            get 
            {
                return this.GetAttribute("height");
            }
            set 
            {
                this.SetAttribute("height", value);
            }
        }
        /// <summary>
        /// This uses the string helpers rather than GetBoolAttribute, so the caller supplies and
        /// reads the literal attribute value.
        /// </summary>
        public string HideFocus 
        {
            get 
            {
                return this.GetAttribute("hidefocus");
            }
            set 
            {
                this.SetAttribute("hidefocus", value);
            }
        }
        public string MarginHeight 
        {
            get 
            {
                return this.GetAttribute("marginheight");
            }
            set 
            {
                this.SetAttribute("marginheight", value);
            }
        }
        public string MarginWidth 
        {
            get 
            {
                return this.GetAttribute("marginwidth");
            }
            set 
            {
                this.SetAttribute("marginwidth", value);
            }
        }
        /// <summary>
        /// The attribute name is "name", the same lowercase form every property here uses.
        /// </summary>
        public string Name 
        {
            get 
            {
                return this.GetAttribute("name");
            }
            set 
            {
                this.SetAttribute("name", value);
            }
        }
        /// <summary>
        /// Like HideFocus, this is handled as text rather than through the boolean helpers.
        /// </summary>
        public string NoResize 
        {
            get 
            {
                return this.GetAttribute("noresize");
            }
            set 
            {
                this.SetAttribute("noresize", value);
            }
        }
        /// <summary>
        /// No check here limits the value to any fixed set of words.
        /// </summary>
        public string Scrolling 
        {
            get 
            {
                return this.GetAttribute("scrolling");
            }
            set 
            {
                this.SetAttribute("scrolling", value);
            }
        }
        /// <summary>
        /// The source address is stored as given, with no resolving or escaping in this class.
        /// </summary>
        public string Src 
        {
            get 
            {
                return this.GetAttribute( "src");
            }
            set 
            {
                this.SetAttribute("src", value);
            }
        }
        public string Title 
        {
            get 
            {
                return this.GetAttribute("title");
            }
            set 
            {
                this.SetAttribute("title", value);
            }
        }
        /// <summary>
        /// Like Height, the width is raw text, so "50%" or "200" are both passed through unchanged.
        /// </summary>
        public string Width 
        {
            get 
            {
                return this.GetAttribute("width");
            }
            set 
            {
                this.SetAttribute("width", value);
            }
        }
    }
}
