using System.Security.Cryptography;

using UnityEngine;

namespace PlistCS {
    /// <summary>
    /// Available filetypes for PLists.
    /// 
    /// Useful header information:
    /// http://stackoverflow.com/questions/3296982/apple-plist-dtd
    /// 
    /// Reference:
    /// http://developer.apple.com/library/mac/#documentation/Cocoa/Reference/CocoaPlistConcepts/Articles/PListParsing.html#//apple_ref/doc/uid/20001173
    /// 
    /// Further reading on Xml:
    /// http://developer.xamarin.com/guides/ios/application_fundamentals/working_with_cocoa/#Type_Conversions
    /// </summary>
    public enum plistType {
        /// <summary>
        /// Auto is zero so the default lets the format be detected from the data.
        /// </summary>
        Auto = 0,
        Binary,
        Xml,
    }
}
