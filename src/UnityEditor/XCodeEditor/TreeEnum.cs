/*
 * Six named values, ABSOLUTE through SOURCE_ROOT, numbered zero to five by declaration order.
 */
namespace UnityEditor.XCodeEditor
{
    public enum TreeEnum
    {
        ABSOLUTE,
        GROUP,
        BUILT_PRODUCTS_DIR,
        DEVELOPER_DIR,
        SDKROOT,
        SOURCE_ROOT
    }
}
