namespace EllaZo
{
    /// <summary>
    /// Summary description for HTMLIEDeviceRect.
    /// </summary>
    public class HTMLIEDeviceRect : HTMLContainer
    {
        public override string TagName
        {
            get
            {
                // The whole name, "ie:" prefix and colon included, is returned as one string.
                return "ie:devicerect";
            }
            
        }

        /// <summary>
        /// One of:  all | aural | braille | emboss | handheld | print | projection | 
        /// screen | speech | tty | tv
        /// </summary>
        public string Media 
        {
            // Stored as given; the values listed above are not checked.
            get 
            {
                return this.GetAttribute("media");
            }
            set 
            {
                this.SetAttribute("media", value);
            }
        }
    }
}
