/*
 * Converts BlendMode values to lowercase name strings, adds an empty Sprite subclass, and defines
 * bit constants for dirty flags that can be combined in one uint.
 */
#pragma warning disable 0169, 0414

using UnityEngine;

namespace pumpkin.display {
    public static class BlendModeExtension {
        /// <summary>
        /// Any value without its own case, such as a number cast to BlendMode, falls to the default
        /// and yields "normal", so the method never throws.
        /// </summary>
        public static string GetString(this BlendMode _blend) {
            switch (_blend) {
                case BlendMode.NORMAL:    return "normal";
                case BlendMode.LAYER:     return "layer";
                case BlendMode.MULTIPLY:  return "multiply";
                case BlendMode.SCREEN:    return "screen";
                case BlendMode.LIGHTEN:   return "lighten";
                case BlendMode.DARKEN:    return "darken";
                case BlendMode.DIFFERENCE:return "difference";
                case BlendMode.ADD:       return "add";
                case BlendMode.SUBTRACT:  return "subtract";
                case BlendMode.INVERT:    return "invert";
                case BlendMode.ALPHA:     return "alpha";
                case BlendMode.ERASE:     return "erase";
                case BlendMode.OVERLAY:   return "overlay";
                case BlendMode.HARDLIGHT: return "hardlight";
                default:                  return "normal";
            }
        }
    }

    /// <summary>
    /// CSprite adds no members and inherits everything from Sprite.
    /// </summary>
    public class CSprite : Sprite {
    }

    /// <summary>
    /// Dirty-flag bit values.
    /// </summary>
    public class DisplayDirtyFlags {
        /// <summary>
        /// Each value is a distinct power of two, so flags combine as 1 | 2 = 3 and are tested with
        /// (flags &amp; DrawOPsDirty) != 0.
        /// </summary>
        public const uint GenericXformDirty = 1u;
        public const uint DrawOPsDirty = 2u;
    }
}
