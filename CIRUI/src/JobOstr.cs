/*
 * Wraps one string name that is set by the constructor and can be read or replaced through
 * OstrName.
 */
namespace CIRUI
{
    public class JobOstr
    {
       private string mOstrName;
        
        public string OstrName
        {
            get { return mOstrName; }
            set { mOstrName = value; }
        }
         
        public JobOstr(string ostr)
        {
            mOstrName = ostr;
        }
    }
}
