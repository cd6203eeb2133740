/*
 * Declares an empty internal attribute class that carries no data or behavior of its own.
 */
using System;

namespace Sellerix.Protocol.Http.Attributes
{
    internal class PreserveAttribute : Attribute
    {
    }
}
