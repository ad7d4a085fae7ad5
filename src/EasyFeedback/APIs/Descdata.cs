/*
 * Declares an empty [Serializable] class, without fields or methods.
 */
using System;

namespace EasyFeedback.APIs
{
    [Serializable]
    public class Descdata
    {
    }
}
