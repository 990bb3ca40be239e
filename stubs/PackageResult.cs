// Stand-in for the larger program's result codes (ProtocalLibComomon), which are not here.
namespace ProtocalLibComomon
{
    public enum PackageResult
    {
        Success,
        Error,
        ParameterError
    }
}
