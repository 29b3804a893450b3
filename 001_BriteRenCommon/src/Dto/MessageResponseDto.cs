/*
 * Wraps a single Message string, bound by name.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class MessageResponseDto
    {
        public string Message { get; set; }
    }
}
