/*
 * Models a horizontal rule as a non-container element with the fixed tag name "hr". Its properties
 * read and write attributes through the inherited helpers. NoShade uses the boolean helpers, and
 * the other properties use plain strings.
 */
namespace EllaZo
{

    /// <summary>
    /// Summary description for HTMLHRElement.
    /// </summary>
    public class HTMLHRElement : HTMLElement
    {
        /// <summary>
        /// The class derives from HTMLElement, so it gets no container behaviour.
        /// </summary>
        public override string TagName
        {
            get
            {
                return "hr";
            }
            
        }
		
        // Docs only on MSDN
        public string Align 
        {
            get 
            {
                return this.GetAttribute("align");
            }
            set 
            {
                this.SetAttribute("align", value);
            }
        }

        public string Color 
        {
            get 
            {
                return this.GetAttribute("color");
            }
            set 
            {
                this.SetAttribute("color", value);
            }
        }
        /// <summary>
        /// This uses the boolean helpers, so callers set or test the presence of "noshade" as a
        /// bool.
        /// </summary>
        public bool NoShade 
        {
            get 
            {
                return this.GetBoolAttribute( "noshade");
            }
            set 
            {
                this.SetBoolAttribute("noshade", value);
            }
        }
        /// <summary>
        /// Size is kept as text, with no numeric parsing or range check here.
        /// </summary>
        public string Size 
        {
            get 
            {
                return this.GetAttribute("size");
            }
            set 
            {
                this.SetAttribute("size", value);
            }
        }
    }
}
