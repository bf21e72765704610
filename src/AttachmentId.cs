/// <summary>
/// Typesafe constant class for attachment ID strings. Can't us enums because visual strings do not match c# friendly names (files with - instead of _ etc)
/// Need to use this class for XML because ID strings are read in from a data file at runtime. if I wrote ID strings in the XML directly and the XML got
/// corutped or changed, I would not be able to tell it did until runtime and it is difficult to find all places where the ID string was used. Also makes sure
/// to throw a compiler error if data is accidentally modified.
/// </summary>
namespace RalveZa
{
    /// <summary>
    /// Only compile-time constants, so a typo in an ID is caught by the compiler instead of at
    /// runtime.
    /// </summary>
    public class AttachmentId
    {
        #region Buildings
        /// <summary>
        /// Airport building ID
        /// </summary>
        public const string BUILDING_AIRPORT = "building_airport";
        /// <summary>
        /// Barracks building ID
        /// </summary>
        public const string BUILDING_BARRACKS = "building_barracks";
        /// <summary>
        /// Factory building ID
        /// </summary>
        public const string BUILDING_FACTORY = "building_factory";
        /// <summary>
        /// seaport building ID
        /// </summary>
        public const string BUILDING_SEAPORT = "building_seaport"; 


        #endregion

    }
}
