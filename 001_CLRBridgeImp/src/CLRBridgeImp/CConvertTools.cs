/*
 * Declares an empty public class with no fields or methods.
 */
namespace CLRBridgeImp
{
    public class CConvertTools
    {
    }
}
