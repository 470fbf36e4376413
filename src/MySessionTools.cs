/*
 * Each property reads and writes its own key of the current request's session; MyBasePage checks
 * Login_UserName to tell whether the session is still alive.
 */
using System.Web;

namespace MySessionTools
{
    // 登入者的工作設定,存於 Session
    public static class SessionManager
    {
        public static string Default_Year { get { return Get("Default_Year"); } set { Set("Default_Year", value); } }
        public static string Default_UnitNo { get { return Get("Default_UnitNo"); } set { Set("Default_UnitNo", value); } }
        public static string Default_UserName { get { return Get("Default_UserName"); } set { Set("Default_UserName", value); } }
        public static string Login_UserName { get { return Get("Login_UserName"); } set { Set("Login_UserName", value); } }

        private static string Get(string Name)
        {
            // A missing key or a value of another type reads as null instead of throwing.
            return HttpContext.Current.Session[Name] as string;
        }

        private static void Set(string Name, string Value)
        {
            HttpContext.Current.Session[Name] = Value;
        }
    }
}
