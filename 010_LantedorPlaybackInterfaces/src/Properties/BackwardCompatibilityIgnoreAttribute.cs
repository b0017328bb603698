/*
 * Internal marker attribute that declares no members, so it carries meaning only by being present.
 */
using System;

namespace Lantedor.Playback.Interfaces.Properties
{
    internal class BackwardCompatibilityIgnoreAttribute : Attribute
    {
        
    }
}
