/*
 * An empty class; its only effect is declaring the Gui namespace.
 */
namespace Cyvanix.AppSteroid.Gui
{
    public class FASDammyNameSpace
    {
    }
}
