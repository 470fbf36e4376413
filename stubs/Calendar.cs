// Stand-in for ComponentArt.Web.UI.Calendar, a commercial control that is not served: an empty WebControl.
namespace ComponentArt.Web.UI
{
    public class Calendar : System.Web.UI.WebControls.WebControl { }
}
