/*
 * Models a heading element whose tag name comes from a stored level, so one class serves "h1"
 * through "h6". Setting Level changes the name that TagName reports. Disabled and Align map to
 * attributes through the inherited helpers.
 */
namespace EllaZo
{
    /// <summary>
    /// Summary description for HTMLHnElement.
    /// </summary>
    public class HTMLHnElement : HTMLContainer
    {
        /// <summary>
        /// The level starts at 1, so a new instance reports "h1" until Level is set.
        /// </summary>
        protected int intLevel = 1;
        public int Level
        {
            get
            {
                return intLevel;
            }
            set
            {
                // Values outside 1 to 6 are ignored without an error. For example, setting 7 keeps
                // the previous level.
                if ((value >= 1) && (value <= 6))
                    intLevel = value;		
            }
        }
        public override string TagName
        {
            get
            {
                // The name is built on each read. For example, level 3 gives "h3".
                return "h" + intLevel;
            }
        }
        //	On Microsoft's site only
        public bool Disabled 
        {
            get 
            {
                return this.GetBoolAttribute("disabled");
            }
            set 
            {
                this.SetBoolAttribute("disabled", value);
            }
        }
        public string Align 
        {
            get 
            {
                return this.GetAttribute( "align");
            }
            set 
            {
                this.SetAttribute("align", value);
            }
        }
    }
}
