/*
 * Turns the inherited Text into a run of letter patterns and passes each one to the base class's
 * DrawPattern, with a '*' pattern before and after the text. Draw sets LeftCount from Bounds
 * before drawing anything, so Bounds should be set first. RetrievePattern is the lookup that Draw
 * calls once for each character and twice for the frame.
 */
using System.Windows.Forms;

namespace PeltaRio
{
	/// <summary>
	/// The class for bar code 39
	/// </summary>
	public class BarCode39 : BarCodeBase
	{
        /// <summary>
        /// Returns false without drawing when Text is null. Otherwise it draws Text.Length + 2
        /// patterns and returns true: for Text "AB" it draws '*', 'A', 'B', '*', which is four
        /// patterns.
        /// </summary>
        public override bool Draw()
        {
            // An empty string passes this check and still draws the two '*' patterns.
            if (Text == null)
                return false;

            // LeftCount is set on every call before any pattern is drawn, so a second Draw starts
            // again from Bounds.Left rather than from whatever value LeftCount held.
            LeftCount = Bounds.Left;

            DrawPattern(RetrievePattern('*'));
            // Characters are looked up exactly as they are. A lowercase letter, or any other
            // character outside the table, gives a null pattern that is still passed to
            // DrawPattern.
            for (int i = 0; i < Text.Length; i++)
                DrawPattern(RetrievePattern(Text[i]));

            // The same '*' pattern that opened the sequence also closes it.
            DrawPattern(RetrievePattern('*'));

            // True means only that Text was non-null; unsupported characters do not change the
            // result.
            return true;
        }

        #region 实现基类的函数

        /// <summary>
        /// Maps one character to a ten-letter string made of 'n' and 'w'. Only 44 characters match:
        /// the digits, uppercase A to Z, space and - . * $ / + %. Every other character, including
        /// lowercase letters, returns null.
        /// </summary>
        protected override string RetrievePattern(char c)
        {
            // Stays null when no case matches, which is how an unsupported character shows up to
            // the caller.
            string tem = null;
            switch (c)
            {
                case '1':
                    tem = "wnnwnnnnwn";		//1  
                    break;
                case '2':
                    tem = "nnwwnnnnwn";		//2  
                    break;
                case '3':
                    tem = "wnwwnnnnnn";		//3  
                    break;
                case '4':
                    tem = "nnnwwnnnwn";		//4  
                    break;
                case '5':
                    tem = "wnnwwnnnnn";		//5  
                    break;
                case '6':
                    tem = "nnwwwnnnnn";		//6  
                    break;
                case '7':
                    tem = "nnnwnnwnwn";		//7  
                    break;
                case '8':
                    tem = "wnnwnnwnnn";		//8  
                    break;
                case '9':
                    tem = "nnwwnnwnnn";		//9  
                    break;
                case '0':
                    tem = "nnnwwnwnnn";		//0  
                    break;
                case 'A':
                    tem = "wnnnnwnnwn";		//A  
                    break;
                case 'B':
                    tem = "nnwnnwnnwn";		//B  
                    break;
                case 'C':
                    tem = "wnwnnwnnnn";		//C  
                    break;
                case 'D':
                    tem = "nnnnwwnnwn";		//D  
                    break;
                case 'E':
                    tem = "wnnnwwnnnn";		//E  
                    break;
                case 'F':
                    tem = "nnwnwwnnnn";		//F  
                    break;
                case 'G':
                    tem = "nnnnnwwnwn";		//G  
                    break;
                case 'H':
                    tem = "wnnnnwwnnn";		//H  
                    break;
                case 'I':
                    tem = "nnwnnwwnnn";		//I  
                    break;
                case 'J':
                    tem = "nnnnwwwnnn";		//J  
                    break;
                case 'K':
                    tem = "wnnnnnnwwn";		//K  
                    break;
                case 'L':
                    tem = "nnwnnnnwwn";		//L  
                    break;
                case 'M':
                    tem = "wnwnnnnwnn";		//M  
                    break;
                case 'N':
                    tem = "nnnnwnnwwn";		//N  
                    break;
                case 'O':
                    tem = "wnnnwnnwnn";		//O  
                    break;
                case 'P':
                    tem = "nnwnwnnwnn";		//P  
                    break;
                case 'Q':
                    tem = "nnnnnnwwwn";		//Q  
                    break;
                case 'R':
                    tem = "wnnnnnwwnn";		//R  
                    break;
                case 'S':
                    tem = "nnwnnnwwnn";		//S  
                    break;
                case 'T':
                    tem = "nnnnwnwwnn";		//T  
                    break;
                case 'U':
                    tem = "wwnnnnnnwn";		//U  
                    break;
                case 'V':
                    tem = "nwwnnnnnwn";		//V  
                    break;
                case 'W':
                    tem = "wwwnnnnnnn";		//W  
                    break;
                case 'X':
                    tem = "nwnnwnnnwn";		//X  
                    break;
                case 'Y':
                    tem = "wwnnwnnnnn";		//Y  
                    break;
                case 'Z':
                    tem = "nwwnwnnnnn";		//Z  
                    break;
                case '-':
                    tem = "nwnnnnwnwn";		//-  
                    break;
                case '.':
                    tem = "wwnnnnwnnn";		//.  
                    break;
                case ' ':
                    tem = "nwwnnnwnnn";		//SPACE  
                    break;
                // Draw places this pattern before and after the text, but nothing stops a '*'
                // inside Text from being drawn as well.
                case '*':
                    tem = "nwnnwnwnnn";		//*
                    break;
                case '$':
                    tem = "nwnwnwnnnn";		//$  
                    break;
                case '/':
                    tem = "nwnwnnnwnn";		///  
                    break;
                case '+':
                    tem = "nwnnnwnwnn";		//+  
                    break;
                case '%':
                    tem = "nnnwnwnwnn";		//%  
                    break;
            }

            return tem;
        }

        #endregion
    }
}
