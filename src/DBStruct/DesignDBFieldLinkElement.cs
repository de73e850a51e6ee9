/*
 * Link element for field relationships, saved under tag "fieldlink"; a new one numbers its ID and
 * caption by the parent's count of its type.
 */
using ZenviVio;
using TalneRia;
using TalvaRia;

namespace DBStruct
{
	public class DesignDBFieldLinkElement:DesignLinkElement
	{
		public override string TagName
		{
			get
			{
				return "fieldlink";
			}
		}
		public override bool InitDesignProperty()
		{	
			strID="fieldlink"+myParent.GetElementsCount(this.GetType());
			strText="字段关系"+myParent.GetElementsCount(this.GetType());
			return true;
		}	
		public DesignDBFieldLinkElement()
		{
		}
	}
}
