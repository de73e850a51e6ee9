/*
 * Evaluates arithmetic with + - * / and brackets, and checks chains of comparisons between such
 * expressions. GetExpressValue walks a SubStringReader with a stack of ExpressItem frames, each
 * keeping a running value and the operator waiting for the next operand. Brackets push a fresh
 * frame, and a higher-ranking operator pushes a pending frame. Frames fold into the one below when
 * a bracket closes, when a lower-ranking operator follows, or when input ends. Check reads an
 * expression, then a comparison sign, then the next expression, and so on.
 */
using System;
using System.Collections;

namespace TalneRia
{
	public class ExpressRunner
	{
		#region 只含静态方法的类应该实现为单实例类
		public ExpressRunner()
		{
		}

		#endregion
		/// <summary>
		/// 检测运算表达式是否成立
		/// </summary>
		/// <param name="strText">表达式</param>
		/// <returns>返回成立true，不成立false</returns>
		public static bool Check(string strText)
		{

			SubStringReader myReader=new SubStringReader(StringFormatHelper.RemoveBlank(strText));
			double dblValue=0;
			// NaN marks that there is no left-hand value yet, so the first expression is only
			// stored.
			double dblValue0=double.NaN;
			string strOperator0=null;
			while(!myReader.EOF)
			{
				dblValue=GetExpressValue(myReader);
				if(strOperator0!=null && !Double.IsNaN(dblValue0))
				{
					// Every adjacent pair must hold, so "1<2<3" is true and "1<3<2" fails at the
					// second pair.
					switch(strOperator0)
					{
						case ">":
							if(dblValue0<=dblValue) return(false);
							break;
						case ">=":
							if(dblValue0<dblValue) return(false);
							break;
						case "=":
							if(dblValue0!=dblValue) return(false);
							break;
						case "<=":
							if(dblValue0>dblValue) return(false);
							break;
						case "<":
							if(dblValue0>=dblValue) return(false);
							break;
						case "<>":
							if(dblValue0==dblValue) return(false);
							break;
						default:
							// A sign outside the six listed ends the check as true without looking
							// further.
							return(true);
					}
				}
				strOperator0=myReader.ReadString(">=<");
				dblValue0=dblValue;
			}
			return(true);
		}

		/// <summary>
		/// 取得函数值
		/// </summary>
		public static double GetExpressValue(string strText)
		{
			return(GetExpressValue(new SubStringReader(StringFormatHelper.RemoveBlank(strText))));
		}

		/// <summary>
		/// 取得函数值
		/// </summary>
		public static double GetExpressValue(SubStringReader myReader)
		{
			ExpressItem myi=null;
			ExpressItem mypeek=null;
			Stack myStack=new Stack();
			// The base frame has no operator, so its first AddValue replaces the 0 rather than
			// adding to it. A leading '-' sets the operator instead, giving 0-5 for "-5".
			myStack.Push(new ExpressItem());
			double dblValue=0;
			while(!myReader.EOF)
			{
				char c=myReader.PeekChar;
				if(ExpressItem.IsOperator(c))
				{
					mypeek=(ExpressItem)myStack.Peek();
					// After ')', an operator that ranks below a pending item folds that item first.
					if(mypeek.Pending && mypeek.CompareOperator(c)<0)
					{
						myi=(ExpressItem)myStack.Pop();
						mypeek=(ExpressItem)myStack.Peek();
						mypeek.AddValue(myi.dblValue);
					}
					mypeek.Operator=c;
					myReader.ReadChar();
				}
				else if(c=='(')
				{
					myStack.Push(new ExpressItem());
					myReader.ReadChar();
				}
				else if(c==')')
				{
					if(myStack.Count>1)
					{
						// Pending items above the bracket frame are folded into it first.
						while(myStack.Count>2 && ((ExpressItem)myStack.Peek()).Pending)
						{
							myi=(ExpressItem)myStack.Pop();
							mypeek=(ExpressItem)myStack.Peek();
							mypeek.AddValue(myi.dblValue);
						}
						myi=(ExpressItem)myStack.Pop();
						mypeek=(ExpressItem)myStack.Peek();
						mypeek.AddValue(myi.dblValue);
					}
					myReader.ReadChar();
				}
				else
				{
					mypeek=(ExpressItem)myStack.Peek();
					dblValue=myReader.ReadDouble();
					if(double.IsNaN(dblValue))
					{
						// A NaN from ReadDouble stops reading, and the frames so far are folded
						// into the result.
						break;
					}	
					char chrOperator=myReader.PeekChar;
					if(ExpressItem.IsOperator(chrOperator)) myReader.ReadChar();
					else chrOperator='\0';
					// Take "2+3*4" with ReadDouble giving 2, 3 and 4. The 2 joins the base frame
					// with '+'. Because '*' outranks '+', a pending frame (3,'*') is pushed, and 4
					// turns it into 12. The final fold then adds that frame to give 14.
					int lev=mypeek.CompareOperator(chrOperator);
					if(lev>0)
					{
						myStack.Push(new ExpressItem(dblValue,chrOperator));
					}
					else if(lev==0)
					{
						mypeek.AddValue(dblValue);
						mypeek.Operator=chrOperator;
					}
					else
					{
						// The next operator ranks lower, so the value is folded in, then a pending
						// top item is folded into the one beneath it, once; a bracket frame stays.
						mypeek.AddValue(dblValue);
						if(myStack.Count>1 && mypeek.Pending)
						{
							myi=(ExpressItem)myStack.Pop();
							mypeek=(ExpressItem)myStack.Peek();
							mypeek.AddValue(myi.dblValue);
						}
						mypeek.Operator=chrOperator;
					}
				}

			}
			while(myStack.Count>1)
			{
				myi=(ExpressItem)myStack.Pop();
				mypeek=(ExpressItem)myStack.Peek();
				mypeek.AddValue(myi.dblValue);
			}
			mypeek=(ExpressItem)myStack.Peek();
			return(mypeek.dblValue);
		}


		protected class ExpressItem
		{
			public double dblValue=0;
			public char Operator='\0';
			public bool Pending=false;

			public ExpressItem()
			{
			}

			public ExpressItem(double vValue,char vOperator)
			{
				dblValue=vValue;
				Operator=vOperator;
				Pending=true;
			}

			public int CompareOperator(char vChar)
			{
				// An empty operator on either side counts as equal rank, so the value folds into
				// the current frame.
				if(vChar=='\0' || Operator=='\0') return(0);
				return(GetOperatorLevel(vChar)-GetOperatorLevel(Operator));
			}
		
			private int GetOperatorLevel(char vChar)
			{
				if(vChar=='*' || vChar=='/') return(1);
				else if(vChar=='+' || vChar=='-') return(0);
				return(0);
			}

			public static bool IsOperator(char vChar)
			{
				return("+-*/".IndexOf(vChar)>=0);
			}
			public void AddValue(double vValue)
			{
				switch(Operator)
				{
					case '+':
						dblValue=dblValue+vValue;
						break;
					case '-':
						dblValue=dblValue-vValue;
						break;
					case '*':
						dblValue=dblValue*vValue;
						break;
					case '/':
						// This is plain double division, so dividing by zero gives infinity or NaN
						// rather than throwing.
						dblValue=dblValue/vValue;
						break;
					default:
						dblValue=vValue;
						break;
				}
			}
		}
	}
}
