/*
 * DataSourceFunction holds a name, an element and an owner document, and its Execute does nothing.
 * DataSourceExtFunction overrides Execute to call a stored delegate with the element placed ahead
 * of the caller's arguments.
 */
using System;
using System.Reflection;


namespace DataSourceDom
{

    public class DataSourceFunction
    {
        public string strName = null;
        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }


        protected DataSourceElement myElement = null;
        public DataSourceElement Element
        {
            get { return myElement; }
            set { myElement = value; }
        }

        protected DataSourceDocument myOwnerDocument = null;
        public DataSourceDocument OwnerDocument
        {
            get { return myOwnerDocument; }
            set { myOwnerDocument = value; }
        }

        public virtual void Execute(object[] Parameters)
        {

        }
    }

    public class DataSourceExtFunction : DataSourceFunction
    {
        public MethodInfo MethodInfo = null;
        public Delegate Invoker = null;

        public override void Execute(object[] Parameters)
        {
            object[] ps = null;
            // Null or empty Parameters yield {myElement}. Otherwise everything shifts right by
            // one, so {x,y} becomes {myElement,x,y}, and the delegate's first parameter must
            // accept the element.
            if (Parameters == null || Parameters.Length == 0)
            {
                ps = new Object[] { this.myElement };
            }
            else
            {
                ps = new object[Parameters.Length + 1];
                ps[0] = myElement;

                for (int i = 0; i < Parameters.Length; i++)
                {
                    ps[i + 1] = Parameters[i];
                }
            }
            // A null Invoker makes Execute a silent no-op, and any value the delegate returns is
            // discarded.
            if (Invoker != null)
                Invoker.DynamicInvoke(ps);
        }
    }
}
