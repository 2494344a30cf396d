using Newtonsoft.Json;

namespace MaxPID.Helpers
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class HelperFunctions
    {
    }
}
