/*
 * Carries a method name and one string parameter as a message.
 */
namespace MaxPID.Models
{
    public class JSMessage
    {
        public string method { get; set; }
        public string param { get; set; }
    }
}
