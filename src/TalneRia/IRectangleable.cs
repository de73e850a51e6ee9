/*
 * Contract for objects whose position and size are read and set as integer Left, Top, Width and
 * Height.
 */
namespace TalneRia
{
	public interface IRectangleable
	{
        int Left
        {
            get;
            set;
        }
        int Top
        {
            get;
            set;
        }
        int Width
        {
            get;
            set;
        }
        int Height
        {
            get;
            set;
        }
	}

}
