/*
 * Fills three caller-owned lists with ParameterDefinition entries, one list per coding table. Each
 * entry holds an index within its table, a display name, an absolute bit offset, a bit width and
 * the named values the field may take. PopulateTables is the only entry point: it empties all
 * three lists and then hands each one to its own private builder. Every builder creates its
 * entries through Def, and Def gets its option list from Opts, which turns an alternating
 * name-and-value argument list into ParameterOption objects. The class keeps no state of its own,
 * so every call builds a fresh set of objects into the lists it is given.
 */
using System.Collections.Generic;
using MPS3Studio.Models;

namespace MPS3Studio.Definitions
{
    /// <summary>
    /// Has no fields or caches, so each PopulateTables call allocates new ParameterDefinition and
    /// ParameterOption objects, and two calls give separate objects with the same content.
    /// </summary>
    internal static class KonTables
    {
        /// <summary>
        /// Copies its five arguments into a new ParameterDefinition by object initializer and
        /// stores opts itself as Options, so the list Opts built becomes the entry's own list.
        /// Offsets and widths are stored exactly as given, with no check that they are non-negative
        /// or that each option value fits the width. Every entry below keeps its largest value
        /// under 2 to the power of bitLen, e.g. width 3 allows 0 to 7 and width 16 allows 0 to
        /// 65535, and Def would not catch a value that breaks this.
        /// </summary>
        private static ParameterDefinition Def(int idx, string name, int bitOfs, int bitLen, List<ParameterOption> opts) =>
            new ParameterDefinition { Index = idx, Name = name, BitOffset = bitOfs, BitLength = bitLen, Options = opts };

        /// <summary>
        /// Reads its arguments two at a time as a name followed by a value, so Opts("Off", 0, "On",
        /// 1) yields Off with 0 and On with 1, in that order. Names are cast with (string), so a
        /// non-string in a name slot throws InvalidCastException while the table is being built.
        /// Values pass through Convert.ToInt32, so int literals and other numeric types convert,
        /// and a value that cannot convert throws as well.
        /// </summary>
        private static List<ParameterOption> Opts(params object[] pairs)
        {
            // Options keep argument order, and duplicate names or duplicate values are appended as
            // given with no check.
            var list = new List<ParameterOption>();
            // The guard i + 1 < pairs.Length stops before an unpaired trailing argument: with five
            // arguments the loop runs for i = 0 and i = 2, and the fifth is silently dropped. With
            // no arguments the body never runs and an empty list is returned.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                list.Add(new ParameterOption { Name = (string)pairs[i], Value = System.Convert.ToInt32(pairs[i + 1]) });
            return list;
        }

        /// <summary>
        /// Builds an entry that has an index and a name but offset 0, width 0 and a new empty
        /// option list, so it claims no bits and offers no named values.
        /// </summary>
        private static ParameterDefinition DefStub(int idx, string name) =>
            new ParameterDefinition { Index = idx, Name = name, BitOffset = 0, BitLength = 0, Options = new List<ParameterOption>() };

        /// <summary>
        /// Builds the largest table, indices 1 to 242 in ascending order with no gaps. Offsets are
        /// absolute bit positions counted across the whole coding, not steps from the previous
        /// entry, so many positions, such as 12 to 14 or 16 to 23, belong to no entry. Widths range
        /// from 1 to 16 bits, and the highest bit any entry reaches is 697, from entry 242 at 696
        /// with width 2.
        /// </summary>
        private static void AddKonTable1(List<ParameterDefinition> target)
        {
            // The first fifteen entries are passed as one array to AddRange and the rest are
            // appended one at a time with Add. Both append in source order, so the finished list
            // is ordered by index either way, and changing one style to the other does not change
            // the result.
            target.AddRange(new[]
            {
                Def(1, "Display opening type", 3, 3, Opts("Pajero Sport", 4, "Montero Sport", 5)),
                Def(2, "S-AWC control display", 6, 1, Opts("Not available", 0, "Available", 1)),
                Def(3, "Language Mode", 7, 1, Opts("Not available", 0, "Available", 1)),
                Def(4, "Compressor Type", 8, 3, Opts("No Compressor", 0, "Compressor Type 1", 1, "Compressor Type 2", 2, "Compressor Type 3", 3, "Compressor Type 4", 4, "Compressor Type 5", 5, "Compressor Type 6", 6)),
                Def(5, "Temperature Type", 11, 1, Opts("Celsius", 0, "Fahrenheit", 1)),
                Def(6, "Average Speed", 15, 1, Opts("Not available", 0, "Available", 1)),
                Def(7, "Vehicle Language Status", 24, 4, Opts("No request", 0, "Japanese", 1, "English", 2, "French", 3, "Spanish", 4, "German", 5, "Portuguese", 6, "Dutch", 7, "Italian", 8, "Swedish", 9, "Danish", 10, "Russian", 11, "Chinese", 12, "Arabic", 13, "Other", 14)),
                Def(8, "Vehicle Fuel Consumption Values Scale", 30, 2, Opts("Km/L", 0, "L/100km", 1, "MPG(US)", 2, "MPG(UK)", 3)),
                Def(9, "SBR (Seat Belt Reminder) logic", 32, 1, Opts("EU(NCAPv52)", 0, "EXCEPT EU", 1)),
                Def(10, "Coolant Temp Gauge Threchold", 33, 1, Opts("Normal", 0, "Hot", 1)),
                Def(11, "Front Warning Threshold", 34, 3, Opts("Threshold For Jpn", 0, "Threshold For EU", 1, "Threshold For NAS", 2, "Threshold For Aus", 3, "Threshold For Gcc", 4, "Threshold For Exp", 5)),
                Def(12, "Distance To Empty", 37, 1, Opts("Not available", 0, "Available", 1)),
                Def(13, "Average Fuel Consumption", 38, 1, Opts("Not available", 0, "Available", 1)),
                Def(14, "Instant Fuel Consumption", 39, 1, Opts("Not available", 0, "Available", 1)),
                Def(15, "Trip Automatic Reset IG Off", 40, 1, Opts("Not available", 0, "Available", 1)),
            });

            // Entry 16 starts at bit 44 with width 2, so it covers bits 44 and 45 and can hold 0
            // to 3, exactly the four values it names. Each Add that follows builds its entry and
            // appends it immediately.
            target.Add(Def(16, "Local language status", 44, 2, Opts("No Request", 0, "Thai", 1, "Indonesian", 2, "Turkish", 3)));
            target.Add(Def(17, "SBR (Seat Belt Reminder) Control Type", 47, 1, Opts("Type 0 (Not Advanced Air Bag)", 0, "Type 1 (AABT)", 1)));
            target.Add(Def(18, "SBR (Seat Belt Reminder) DRV & PSG Indicator Indep", 49, 2, Opts("DRV and PSG indicator independent", 0, "DRV and PSG indicator integrate", 1, "Indicator not available", 2)));
            target.Add(Def(19, "Reverse Alarm", 51, 1, Opts("Not available", 0, "Available", 1)));
            target.Add(Def(20, "Key Reminder", 52, 1, Opts("Not available", 0, "Available", 1)));
            target.Add(Def(21, "Transfer Control Display", 53, 1, Opts("Not available", 0, "Available", 1)));
            target.Add(Def(22, "Gcc Speed Alarm", 54, 1, Opts("Not available", 0, "Available", 1)));
            target.Add(Def(23, "Rent-a-car mode always after IG_OFF", 56, 1, Opts("Not available", 0, "Available", 1)));
            // A 5-bit field at bit 58 covers bits 58 to 62 and can hold 0 to 31. The listed values
            // run from 0 to 22 and then jump to 31, so 23 to 30 have no named option. The names
            // span several source lines but form a single Opts call.
            target.Add(Def(24, "Service reminder schedule table", 58, 5, Opts(
 "th function is not available", 0,
 "Japan 10", 1, "Japan 11", 2, "Japan 20", 3, "Japan 30", 4, "Japan 31", 5, "Japan 40", 6, "Reserved 1", 7,
 "Gcc_exp 10", 8, "AUS", 9, "Reserved 2", 10, "NAS 10", 11, "NAS 11", 12, "NAS 20", 13, "NAS 21", 14, "Reserved 3", 15,
 "EU 10", 16, "EU 11", 17, "Optional Schedule", 18, "EU 20", 19, "Gcc_exp 20", 20, "Normal Schedule", 21, "Severe Schedule", 22, "Function Off", 31)));

            // From entry 25 through entry 48 almost every field is one bit wide with the pair Not
            // present 0 and Present 1. Each such flag occupies only the bit at its own offset,
            // e.g. entry 36 is bit 100 alone, and the flags are not packed next to each other.
            target.Add(Def(25, "Launch gear block alarm present", 63, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(26, "TCM", 74, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(27, "EPS", 75, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(28, "AWD/AWC", 77, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(29, "SAS", 79, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(30, "EPB", 81, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(31, "Auto Stop & Go (AS&G)", 82, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(32, "Corner Sensor Control Unit", 83, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(33, "EV", 88, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(34, "RCTA_BSW", 90, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(35, "ETG", 91, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(36, "A/C", 100, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(37, "OCM", 105, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(38, "ORC", 106, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(39, "GATEWAY", 112, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(40, "Remote-ECU", 113, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(41, "WCM", 115, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(42, "Automatic High Beam", 117, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(43, "FCM camera", 118, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(44, "ACCS/FCM", 119, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(45, "LDW", 120, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(46, "CAMERA", 121, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(47, "AVN", 123, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(48, "OSS", 124, 1, Opts("Not present", 0, "Present", 1)));
            // Each option value equals its label, 12 through 24. The 5-bit field at 130 to 134
            // would also fit 0 to 11 and 25 to 31, and none of those values is named.
            target.Add(Def(49, "Model year", 130, 5, Opts(
 "12", 12, "13", 13, "14", 14, "15", 15, "16", 16, "17", 17, "18", 18, "19", 19, "20", 20, "21", 21, "22", 22, "23", 23, "24", 24)));
            // A 7-bit field at 136 to 142 can hold 0 to 127. Its seven named values are not
            // contiguous (33 to 35, 65, 66, 71 and 72), so every other stored number has no entry
            // in this option list.
            target.Add(Def(50, "Vehicle line", 136, 7, Opts(
 "4P27/47 (Triton/L200/STR)", 33, "4P45 (Pajero/Montero Sport)", 34, "QX (Fiat)", 35, "3V44X (MRG/S.STR)", 65, "3V41 (Attrage/Mirage G4)", 66,
 "RN", 71, "Nissan New Livina", 72)));
            // A 4-bit field at 144 to 147 with sparse values 0, 2, 3, 6, 10, 12 and 13; the gaps
            // between them have no names.
            target.Add(Def(51, "Destination", 144, 4, Opts(
 "EXP", 0, "NAS", 2, "EU", 3, "Japan", 6, "MMAL", 10, "GCC", 12, "THAI", 13)));
            // A 3-bit field at 149 to 151 that names all eight values 0 to 7.
            target.Add(Def(52, "AFS Type", 149, 3, Opts(
 "Not present", 0, "Swivel RHD Type", 1, "Swivel LHD Type", 2, "Fixed bending lamp type", 3,
 "Cornering lamp type", 4, "Type 6", 5, "Type 7", 6, "Type 8", 7)));
            target.Add(Def(53, "EPS type", 152, 4, Opts(
 "Undefined", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(54, "SKIM (Immobilizer)", 156, 2, Opts("Not present", 0, "Type A", 1, "Type B", 2)));
            // This field starts its values at 1, not 0: a 2-bit field at 158 and 159 in which 0
            // and 3 have no named option.
            target.Add(Def(55, "Handle side", 158, 2, Opts("LHD", 1, "RHD", 2)));
            // A 5-bit field at 160 to 164 naming all 32 values; each label number is one more than
            // its stored value, so Type 32 is stored as 31.
            target.Add(Def(56, "HeadLamp leveling system type", 160, 5, Opts(
 "Type 1 or not present", 0, "Type 2", 1, "Type 3", 2, "Type 4", 3, "Type 5", 4, "Type 6", 5, "Type 7", 6,
 "Type 8", 7, "Type 9", 8, "Type 10", 9, "Type 11", 10, "Type 12", 11, "Type 13", 12, "Type 14", 13, "Type 15", 14,
 "Type 16", 15, "Type 17", 16, "Type 18", 17, "Type 19", 18, "Type 20", 19, "Type 21", 20, "Type 22", 21, "Type 23", 22,
 "Type 24", 23, "Type 25", 24, "Type 26", 25, "Type 27", 26, "Type 28", 27, "Type 29", 28, "Type 30", 29, "Type 31", 30, "Type 32", 31)));
            target.Add(Def(57, "ABS", 165, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(58, "ESP / ASC", 166, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(59, "Multimedia-CAN", 167, 1, Opts("Not present", 0, "Present", 1)));
            // The kPa labels rise by 10 for each step of the value, starting at 180 kPa for 1, so
            // value n names 170 + 10 × n kPa, e.g. 18 names 350 kPa. Value 0 is N/A, and 19 to 31
            // fit in the 5 bits but have no name.
            target.Add(Def(60, "TPMS information", 168, 5, Opts(
 "N/A", 0, "180kPa", 1, "190kPa", 2, "200kPa", 3, "210kPa", 4, "220kPa", 5, "230kPa", 6, "240kPa", 7, "250kPa", 8,
 "260kPa", 9, "270kPa", 10, "280kPa", 11, "290kPa", 12, "300kPa", 13, "310kPa", 14, "320kPa", 15, "330kPa", 16, "340kPa", 17, "350kPa", 18)));
            target.Add(Def(61, "Head Lamp Leveling Device Type", 173, 2, Opts(
 "Device is not present", 0, "Device is static type 1 height sensor system", 1, "Device is static type 2 height sensor system", 2)));
            // Entries 62 and 63 are 4-bit fields at 176 to 179 and 180 to 183 that name all
            // sixteen values, each label number again one above the stored value.
            target.Add(Def(62, "Speed pointer for TFT combimeter", 176, 4, Opts(
 "Type 1 or not present", 0, "Type 2", 1, "Type 3", 2, "Type 4", 3, "Type 5", 4, "Type 6", 5, "Type 7", 6, "Type 8", 7,
 "Type 9", 8, "Type 10", 9, "Type 11", 10, "Type 12", 11, "Type 13", 12, "Type 14", 13, "Type 15", 14, "Type 16", 15)));
            target.Add(Def(63, "Tacho pointer for TFT combimeter", 180, 4, Opts(
 "Type 1 or not present", 0, "Type 2", 1, "Type 3", 2, "Type 4", 3, "Type 5", 4, "Type 6", 5, "Type 7", 6, "Type 8", 7,
 "Type 9", 8, "Type 10", 9, "Type 11", 10, "Type 12", 11, "Type 13", 12, "Type 14", 13, "Type 15", 14, "Type 16", 15)));
            // TPMS begins at 194, leaving 184 to 193 claimed by no entry; its 2 bits at 194 and
            // 195 name all four values 0 to 3.
            target.Add(Def(64, "TPMS", 194, 2, Opts("Not present", 0, "Present for Basic (for FMVSS)", 1, "Present for Reset (for ECER64)", 2, "Present for ID change (for FMVSS)", 3)));
            target.Add(Def(65, "TPMS Off Mode Function", 197, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(66, "RKE (Remote keyless entry)", 198, 1, Opts("Not present", 0, "Present", 1)));
            // Several ASC-related entries from here on share one pattern: value 0 is Not present
            // and Type n is stored as n, using all values the width allows (4 bits give Type 1 to
            // Type 15, 3 bits give Type 1 to Type 7).
            target.Add(Def(67, "Vehicle model for ASC", 200, 4, Opts(
 "Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(68, "Brake model for ASC", 204, 3, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7)));
            target.Add(Def(69, "HBA type", 208, 2, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3)));
            target.Add(Def(70, "ABS type", 210, 2, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3)));
            target.Add(Def(71, "TCL type", 212, 4, Opts(
 "Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(72, "ASC type", 216, 4, Opts(
 "Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(73, "HSA TYPE", 220, 3, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7)));
            target.Add(Def(74, "ASG BRAKE HOLD TYPE", 224, 3, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7)));
            target.Add(Def(75, "PREFILL BRAKE", 227, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(76, "ENHANCED TCL", 230, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(77, "TSA (Trailer stability assist) TYPE", 232, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(78, "ACC TYPE FOR ASC", 233, 4, Opts(
 "Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(79, "FCM TYPE FOR ASC", 237, 2, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3)));
            // The widest field in this table, 16 bits at 240 to 255, stores the circumference
            // number itself, so the 2400 option is stored as 2400. Only the seventeen listed sizes
            // have names, although any value from 0 to 65535 fits.
            target.Add(Def(80, "Tire circumference", 240, 16, Opts(
 "1748", 1748, "1784", 1784, "1895", 1895, "1930", 1930, "2005", 2005, "2010", 2010, "2030", 2030, "2070", 2070,
 "2090", 2090, "2165", 2165, "2220", 2220, "2230", 2230, "2290", 2290, "2305", 2305, "2360", 2360, "2375", 2375, "2400", 2400)));

            // This entry starts at bit 258, so bits 256 and 257, just after the 16-bit field,
            // belong to no entry.
            target.Add(Def(81, "A/C control type", 258, 2, Opts("Standard_25", 0, "NAS_75", 1, "EU_22", 2)));
            target.Add(Def(82, "REMOTE", 263, 1, Opts("Not available", 0, "Available", 1)));
            // A 7-bit field at 264 to 270 with sparse values 1, 33 to 36 and 65 to 67; value 0 and
            // every gap are unnamed.
            target.Add(Def(83, "Engine type", 264, 7, Opts(
 "4A91", 1, "4D56", 33, "4G64", 34, "4N15", 35, "6B31", 36, "3A90_1.0L", 65, "3A90_1.0L_Mild_MIVEC", 66, "3A92_1.2L", 67)));
            target.Add(Def(84, "Engine power", 272, 2, Opts("Normal", 0, "Low Power", 1, "High Power", 2)));
            // A 4-bit field at 274 to 277 in which value 7 is skipped: 4AT is 6 and 5AT is 8, so a
            // stored 7 matches no option.
            target.Add(Def(85, "Transmission", 274, 4, Opts("Undefined", 0, "5MT", 1, "6MT", 2, "CVT", 3, "6AT", 4, "AMT", 5, "4AT", 6, "5AT", 8, "8AT", 9)));
            target.Add(Def(86, "Hazard control(REMOTE)", 280, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(87, "Door lock control(REMOTE)", 281, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(88, "Keyless Operation System", 282, 2, Opts("Not present", 0, "Type A", 1, "Type B", 2, "Type C", 3)));
            target.Add(Def(89, "Final Gear Ratio", 284, 4, Opts(
 "Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            // A 3-bit field at 288 to 290 naming only 0 to 4; 5 to 7 fit the width but are
            // unnamed.
            target.Add(Def(90, "Final Drive", 288, 3, Opts("2WD", 0, "Front drive", 1, "Rear drive", 2, "4WD FF base", 3, "4WD FR base", 4)));
            target.Add(Def(91, "Rear differential LOCK", 291, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(92, "FREE WHEEL", 292, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(93, "TRANSFER TYPE", 293, 2, Opts("Not present / 2WD", 0, "ES4", 1, "SS4", 2)));
            target.Add(Def(94, "KOS Door Entry Type", 295, 1, Opts("Touch Sensor Request SW", 0, "Request SW", 1)));
            target.Add(Def(95, "ETG Buzzer", 296, 2, Opts("Default", 0, "Type A", 1, "Type B", 2)));
            target.Add(Def(96, "ETG Answerback", 298, 2, Opts("Default", 0, "Not present", 1, "Present", 2)));
            target.Add(Def(97, "ETG Type", 300, 3, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6)));
            target.Add(Def(98, "Idle neutral control", 304, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(99, "G sensor for CVT", 305, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(100, "T/M Oil Cooler", 306, 2, Opts("T/M cooler not present", 0, "T/M cooler A present", 1, "T/M cooler B present", 2, "T/M cooler C present", 3)));
            target.Add(Def(101, "Transmission Control Type", 308, 1, Opts("T/m control default or not present", 0, "T/M control with ASG", 1)));
            // One bit at 312 whose option names are the text 0 and 0,5, the second written with a
            // comma.
            target.Add(Def(102, "Model year half", 312, 1, Opts("0", 0, "0,5", 1)));
            target.Add(Def(103, "Power window open status display(REMOTE)", 313, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(104, "Ion generator config", 316, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(105, "GSI (Gear shift indicator) System Present", 317, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(106, "ESL present", 318, 2, Opts("Default", 0, "Not present", 1, "Present", 2)));
            target.Add(Def(107, "KOS Gate Trunk Type", 322, 2, Opts("Gate opener SW and lock SW", 0, "Gate lock unlock SW", 1, "Trunk lid opener SW", 2, "Gate not equiped", 3)));
            target.Add(Def(108, "Engine type for OSS", 325, 3, Opts("Undefined", 0, "Type A: Gasoline", 1, "Type B: Diesel MMC", 2, "Type C: Diesel other", 3, "Tipe D: EV", 4)));
            target.Add(Def(109, "KOS LF Out Parameter Selection", 328, 4, Opts(
 "Out_para 01", 0, "Out_para 02", 1, "Out_para 03", 2, "Out_para 04", 3, "Out_para 05", 4, "Out_para 06", 5, "Out_para 07", 6,
 "Out_para 08", 7, "Out_para 09", 8, "Out_para 10", 9, "Out_para 11", 10, "Out_para 12", 11, "Out_para 13", 12, "Out_para 14", 13, "Out_para 15", 14,
 "Out_para 16", 15)));
            // A 3-bit field whose labels are offset by one from the values: Type 1 is 0 and Type 8
            // is 7.
            target.Add(Def(110, "Transmission for OSS", 332, 3, Opts("Type 1", 0, "Type 2", 1, "Type 3", 2, "Type 4", 3, "Type 5", 4, "Type 6", 5, "Type 7", 6, "Type 8", 7)));
            target.Add(Def(111, "Option Heater equipment", 335, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(112, "Fuel Tank Type", 336, 5, Opts(
 "Fuel Tank Type 0", 0, "Fuel Tank Type 1", 1, "Fuel Tank Type 2", 2, "Fuel Tank Type 3", 3, "Fuel Tank Type 4", 4, "Fuel Tank Type 5", 5,
 "Fuel Tank Type 6", 6, "Fuel Tank Type 7", 7, "Fuel Tank Type 8", 8, "Fuel Tank Type 9", 9, "Fuel Tank Type 10", 10,
 "Fuel Tank Type 11", 11, "Fuel Tank Type 12", 12, "Fuel Tank Type 13", 13, "Fuel Tank Type 14", 14, "Fuel Tank Type 15", 15,
 "Fuel Tank Type 16", 16, "Fuel Tank Type 17", 17, "Fuel Tank Type 18", 18, "Fuel Tank Type 19", 19, "Fuel Tank Type 20", 20,
 "Fuel Tank Type 21", 21, "Fuel Tank Type 22", 22, "Fuel Tank Type 23", 23, "Fuel Tank Type 24", 24, "Fuel Tank Type 25", 25,
 "Fuel Tank Type 26", 26, "Fuel Tank Type 27", 27, "Fuel Tank Type 28", 28, "Fuel Tank Type 29", 29, "Fuel Tank Type 30", 30, "Fuel Tank Type 31", 31)));
            target.Add(Def(113, "Rear door type", 342, 1, Opts("Hinge", 0, "Slide", 1)));
            // The stored number is a scaled count, not the label. For every listed pair here the
            // value is the month count divided by 2, so 6 Month is 3 and 12 Month is 6, in a 3-bit
            // field at 345 to 347.
            target.Add(Def(114, "service reminder month", 345, 3, Opts("0 Month", 0, "6 Month", 3, "12 Month", 6)));
            // Every listed value is the kilometre label divided by 500, e.g. 15000 km is stored as
            // 30 and 20000 km as 40; the 8-bit field at 352 to 359 caps the stored number at 255.
            target.Add(Def(115, "service reminder km", 352, 8, Opts("0 km", 0, "10000 km", 20, "12000 km", 24, "15000 km", 30, "20000 km", 40)));
            // The same divide-by-500 rule holds for the mile labels, e.g. 7500 Mile is stored as
            // 15 and 12500 Mile as 25, in the 8 bits at 360 to 367 that directly follow the km
            // field.
            target.Add(Def(116, "service reminder mile", 360, 8, Opts("0 Mile", 0, "6000 Mile", 12, "7500 Mile", 15, "10000 Mile", 20, "12500 Mile", 25)));
            target.Add(Def(117, "GCC Speed Alarm Indicator", 368, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(118, "Drive mode present", 369, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(119, "Automatic High Beam function", 372, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(120, "AS&G status present", 373, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(121, "ECO gauge present", 374, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(122, "ECO score present", 375, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(123, "Tail Gate Type", 378, 1, Opts("Tail Gate", 0, "Trunk", 1)));
            target.Add(Def(124, "Steering Wheel Switch present", 379, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(125, "Outside/ambient temperature indicator", 383, 1, Opts("Not present", 0, "Present", 1)));
            // From here several entries use a three-way pattern of present or not present with can
            // change or cannot change, and the numeric order of these states differs between
            // entries, e.g. here Not present (can change) is 1 while in entry 140 it is 0.
            target.Add(Def(126, "Remote engine starter", 384, 2, Opts("Not present (cannot change)", 0, "Not present (can change)", 1, "Present (can change)", 2)));
            target.Add(Def(127, "Comfort flasher type", 386, 2, Opts("Not present (cannot change)", 0, "Not present (can change)", 1, "Present (can change)", 2)));
            target.Add(Def(128, "Synchronized with Rear wiper by reverse", 388, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(129, "Dead Lock Operation Customize", 389, 2, Opts("Disabled", 0, "Enabled (default Twice)", 1, "Enabled (default Once)", 2)));
            target.Add(Def(130, "ACC auto cut", 391, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(131, "Door sync Room lamp auto cut", 392, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(132, "Horn chirp by RKE", 393, 2, Opts("Not present (cannot change)", 0, "Not present (can change)", 1, "Present (can change)", 2)));
            target.Add(Def(133, "Room lamp delay timer", 395, 1, Opts("Short Term (Default 15sec)", 0, "Long Term (Default 30sec)", 1)));
            target.Add(Def(134, "Room lamp by H/L", 396, 2, Opts("Disabled", 0, "In dimming", 1, "Full", 2)));
            target.Add(Def(135, "Outer Buzzer Volume customize", 398, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(136, "Panic alarm", 399, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(137, "Multi mode RKE", 400, 2, Opts("Disabled", 0, "C-spec.", 1, "D-spec.", 2)));
            target.Add(Def(138, "Key reminder unlock", 402, 2, Opts("Disabled", 0, "A-spec. (Dr only)", 1, "B-spec. (Dr As)", 2)));
            target.Add(Def(139, "Security alarm mode", 404, 2, Opts("Disabled", 0, "D-spec.", 1, "F-spec.", 2, "I-spec.", 3)));
            target.Add(Def(140, "Security Alarm function", 406, 2, Opts("Not present (can change)", 0, "Not present (cannot change)", 1, "Present (can change)", 2, "Present (cannot change)", 3)));
            target.Add(Def(141, "Pre-alarm", 408, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(142, "Manner switch", 409, 2, Opts("Not present (cannot change)", 0, "Not present (can change)", 1, "Present (can change)", 2)));
            target.Add(Def(143, "RLS Ambient Temp adjustment", 411, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(144, "RLS Ambient Temp control type", 412, 2, Opts("Disabled", 0, "A-spec.", 1, "B-spec.", 2)));
            target.Add(Def(145, "RKE door unlock condition", 414, 1, Opts("Key=Off Door close", 0, "Key=Off", 1)));
            target.Add(Def(146, "DRL Tail Signal", 415, 1, Opts("A-spec.", 0, "B-spec.", 1)));
            target.Add(Def(147, "Auto light control", 416, 2, Opts("Not present (can charge)", 0, "Not present (cannot charge)", 1, "Analog (can charge)", 2, "RLS (can charge)", 3)));
            target.Add(Def(148, "Auto light control mode", 419, 2, Opts("Low threshold", 0, "High threshold", 1, "Unknown", 2)));
            target.Add(Def(149, "Sync with Wiper Washer", 421, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(150, "LED Head Lamp indicator", 422, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(151, "Rear defogger timer", 423, 1, Opts("Disable", 0, "Enable", 1)));
            // A 4-bit field at 424 to 427 with sparse values 0, 1, 3, 4, 7 and 8; a stored 2, 5, 6
            // or 9 to 15 has no name.
            target.Add(Def(152, "P/W KEY-OFF TIMER type", 424, 4, Opts("Disabled", 0, "PT1", 1, "PT3", 3, "PT4", 4, "PT5", 7, "PT5 Nafta", 8)));
            target.Add(Def(153, "P/W Dr WITH LIN COMM", 428, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(154, "P/W As WITH LIN COMM", 429, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(155, "P/W RR WITH LIN COMM", 430, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(156, "P/W RL WITH LIN COMM", 431, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(157, "RLS (Rain light sensor)", 432, 1, Opts("Not present", 0, "Present", 1)));
            // A 4-bit field at 433 to 436 whose sixteen labels are each one above the stored
            // value, so Type 1 is 0.
            target.Add(Def(158, "RLS OVERWIPE TYPE", 433, 4, Opts(
 "Type 1", 0, "Type 2", 1, "Type 3", 2, "Type 4", 3, "Type 5", 4, "Type 6", 5, "Type 7", 6, "Type 8", 7,
 "Type 9", 8, "Type 10", 9, "Type 11", 10, "Type 12", 11, "Type 13", 12, "Type 14", 13, "Type 15", 14, "Type 16", 15)));
            target.Add(Def(159, "RLS WS TYPE", 437, 2, Opts("Type 1 (Clear)", 0, "Type 2 (Green)", 1, "Type 3", 2, "Type 4", 3)));
            target.Add(Def(160, "Shift Lock", 439, 1, Opts("Not present", 0, "Present", 1)));
            // A 3-bit field at 440 to 442 naming 0 to 5; 6 and 7 are unnamed.
            target.Add(Def(161, "DRL type", 440, 3, Opts("DRL not present", 0, "Normal DRL", 1, "Dimming DRL", 2, "Independent DRL", 3, "Dimming DRL with P", 4, "Idependent DRL with P", 5)));
            target.Add(Def(162, "Vehicle Type for ETACS Fuction", 443, 1, Opts("Type A", 0, "Type B", 1)));
            target.Add(Def(163, "DRL function", 446, 2, Opts("Present (cannot change)", 0, "Not present (cannot change)", 1, "Present (can change)", 2, "Not present (can change)", 3)));
            target.Add(Def(164, "Head lamp", 448, 1, Opts("2 beams", 0, "4 Beams", 1)));
            target.Add(Def(165, "Head lamp washer", 449, 3, Opts("Disable", 0, "Pop up control (1.0sec once)", 1, "Non pop up control (0.5sec once)", 2, "Pop up control (1.0sec twice)", 3, "Non pop up control (0.5sec twice)", 4)));
            target.Add(Def(166, "Head lamp auto cut", 453, 3, Opts("Disable", 0, "F-spec.", 1, "B-spec.", 2, "C-spec.", 3, "D-spec.", 4)));
            target.Add(Def(167, "Turn Signal Bulb", 456, 2, Opts("21w+21w+5w", 0, "21w+21w", 1, "27w+21w+5w", 2, "27w+21w", 3)));
            target.Add(Def(168, "Fron fog lamp mode", 460, 1, Opts("Type A", 0, "Type B", 1)));
            target.Add(Def(169, "Front fog lamp", 461, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(170, "Rear fog lamp", 462, 2, Opts("Not present (can charge)", 0, "Present (can charge)", 1, "Present (cannot charge)", 2)));
            target.Add(Def(171, "Rear wiper", 464, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(172, "Wiper washer check valve", 465, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(173, "Horn type", 466, 1, Opts("Single horn", 0, "Dual horn", 1)));
            target.Add(Def(174, "Door lock system", 467, 3, Opts("Not present", 0, "A-spec.", 1, "B-spec.", 2, "C-spec.", 3, "D-spec.", 4)));
            target.Add(Def(175, "ESS by turn lamp", 470, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(176, "ESS Cancel Function", 471, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(177, "Fold mirror", 472, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(178, "Trunk opener mode", 473, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(179, "OSS ACC auto cut Customize", 475, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(180, "Horn type select", 476, 1, Opts("Horn type", 0, "Answer back ope.", 1)));
            target.Add(Def(181, "Answer back operation time", 477, 2, Opts("10 msec", 0, "20 msec", 1, "30 msec", 2, "40 msec", 3)));
            target.Add(Def(182, "Auto door lock/unlock", 480, 2, Opts("Disabled", 0, "Crash unlock", 1, "Crash unlock + Speed lock", 2, "Speed lock", 3)));
            target.Add(Def(183, "Auto door lock type", 482, 1, Opts("Not present or Relock type", 0, "Non-relock type", 1)));
            target.Add(Def(184, "Crash Detection Lock mask (Wrong lock)", 483, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(185, "Gate/Trunk", 484, 1, Opts("Gate type", 0, "Trunk type", 1)));
            target.Add(Def(186, "Door unlock by IG lock customize", 485, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(187, "Rear wiper mode", 488, 1, Opts("Conventional or Not present", 0, "With LO control", 1)));
            target.Add(Def(188, "RR wiper by reverse customize", 489, 1, Opts("Disable", 0, "Enable", 1)));
            target.Add(Def(189, "RLS Communication Type", 490, 1, Opts("By LIN", 0, "By CAN", 1)));
            target.Add(Def(190, "Coming Home Light Customize", 491, 2, Opts("Disable", 0, "Enable (default disabled)", 1, "Enable (default enabled)", 2)));
            target.Add(Def(191, "Welcome Light Customize", 493, 2, Opts("Disable", 0, "Enable (default disabled)", 1, "Enable (default enabled small)", 2, "Enable (default enabled head)", 3)));
            target.Add(Def(192, "Crash detection type", 496, 2, Opts("Disabled", 0, "Type A (CAN)", 1, "Type B (CAN+H/W)", 2)));
            target.Add(Def(193, "Auto door unlock customize", 498, 2, Opts("Disable/Chg NG", 0, "Disable/Chg OK", 1, "Shift P position", 2, "IG lock position", 3)));
            target.Add(Def(194, "T/M for auto door unlock", 501, 1, Opts("Manual", 0, "Auto", 1)));
            target.Add(Def(195, "Central door lock/Washer warning", 502, 1, Opts("Other/CTR lock", 0, "Washer warning", 1)));
            target.Add(Def(196, "Dr lock SW/Central door unlock", 503, 1, Opts("0", 0, "1", 1)));
            target.Add(Def(197, "Crash detect/Central door unlock", 504, 1, Opts("Other (Crash)", 0, "1", 1)));
            // After entry 197 at bit 504 the next offset is 530, so bits 505 to 529 belong to no
            // entry in this table.
            target.Add(Def(198, "ACC function", 530, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(199, "FCM function", 531, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(200, "FCM function 2", 534, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(201, "Auto hold", 535, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(202, "ACC type", 536, 4, Opts(
 "Undefined", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(203, "FCM type", 544, 4, Opts(
 "Undefined", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(204, "LDW equipment status", 552, 2, Opts("Not present", 0, "Type A", 1, "Type B", 2, "Type C", 3)));
            // A 4-bit field at 554 to 557 naming only 0 to 12; 13 to 15 fit the width but are
            // unnamed, as in entry 212.
            target.Add(Def(205, "LDW Parameter status", 554, 4, Opts(
 "Not parameter", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12)));
            target.Add(Def(206, "LDW production setup status", 558, 2, Opts("Not present", 0, "Type A", 1, "Type B", 2)));
            target.Add(Def(207, "UMS (PAC) equipment status", 568, 2, Opts("Not present", 0, "Type A", 1, "Type B", 2, "Type C", 3)));
            target.Add(Def(208, "Corner sensor equipment status", 570, 2, Opts("Not present", 0, "Type A", 1, "Type B", 2, "Type C", 3)));
            target.Add(Def(209, "BSW equipment status", 572, 2, Opts("Not present", 0, "Type A", 1, "Type B", 2, "Type C", 3)));
            target.Add(Def(210, "HDC TYPE", 577, 3, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7)));
            target.Add(Def(211, "ACCELERATION MODEL FOR ASC", 580, 4, Opts(
 "Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(212, "SONAR Parameter status", 584, 4, Opts(
 "Not parameter", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12)));
            target.Add(Def(213, "Automatic High beem Type", 588, 4, Opts(
 "Type 1", 0, "Type 2", 1, "Type 3", 2, "Type 4", 3, "Type 5", 4, "Type 6", 5, "Type 7", 6, "Type 8", 7,
 "Type 9", 8, "Type 10", 9, "Type 11", 10, "Type 12", 11, "Type 13", 12, "Type 14", 13, "Type 15", 14, "Type 16", 15)));
            // Each value is twice the year label: 17 is stored as 34, 17,5 as 35 and 25,5 as 51,
            // and 0 is Not present. The 6-bit field at 594 to 599 holds up to 63, so values 1 to
            // 33 and 52 to 63 are unnamed.
            target.Add(Def(214, "Entertainment model year", 594, 6, Opts(
 "Not present", 0, "17", 34, "17,5", 35, "18", 36, "18,5", 37, "19", 38, "19,5", 39, "20", 40, "20,5", 41,
 "21", 42, "21,5", 43, "22", 44, "22,5", 45, "23", 46, "23,5", 47, "24", 48, "24,5", 49, "25", 50, "25,5", 51)));
            target.Add(Def(215, "Entertainment Vehicle Line", 600, 3, Opts(
 "Type1: 4B00", 0, "Type 2: 4B00_EV", 1, "Type 33X45_PHEV", 2, "Type 4: 4P27", 3, "Type 5:4P47", 4, "Type 6: 4P45", 5)));
            // After the 3-bit field at 600 to 602 the next entry sits at 623, leaving bits 603 to
            // 622 unclaimed.
            target.Add(Def(216, "Turn-by-Turn status", 623, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(217, "Gateway function type", 629, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(218, "Destnation for e-Cal", 630, 2, Opts("Other", 0, "EU", 1, "Russia", 2)));
            // Entries 219 to 226 are eight consecutive one-bit flags filling bits 632 to 639.
            target.Add(Def(219, "Fuel Type1 for e-Cal", 632, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(220, "Fuel Type2 for e-Cal", 633, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(221, "Fuel Type3 for e-Cal", 634, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(222, "Fuel Type4 for e-Cal", 635, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(223, "Fuel Type5 for e-Cal", 636, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(224, "Fuel Type6 for e-Cal", 637, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(225, "Fuel Type7 for e-Cal", 638, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(226, "Fuel Type8 for e-Cal", 639, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(227, "Sound type for e-Cal", 640, 4, Opts(
 "Default", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(228, "I_DISP Destination", 644, 3, Opts("Other", 0, "EU", 1, "Russia", 2, "USA", 3, "Canada", 4, "Mexico", 5)));
            target.Add(Def(229, "Camera Display Type", 648, 4, Opts(
 "Undefined", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(230, "Predictive Guide Line", 652, 2, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3)));
            target.Add(Def(231, "Camera ECU Type", 654, 2, Opts("Undefined", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3)));
            // A 6-bit field at 658 to 663 naming the contiguous values 0 to 33; values 34 to 63
            // fit the width but have no name.
            target.Add(Def(232, "FCM type 2", 658, 6, Opts(
 "Undefined", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15,
 "Type 16", 16, "Type 17", 17, "Type 18", 18, "Type 19", 19, "Type 20", 20, "Type 21", 21, "Type 22", 22, "Type 23", 23,
 "Type 24", 24, "Type 25", 25, "Type 26", 26, "Type 27", 27, "Type 28", 28, "Type 29", 29, "Type 30", 30, "Type 31", 31, "Type 32", 32, "Type 33", 33)));
            target.Add(Def(233, "FCM type 2 for ASC", 675, 4, Opts(
 "Undefined", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7,
 "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13, "Type 14", 14, "Type 15", 15)));
            target.Add(Def(234, "Dynamic brake type", 680, 3, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7)));
            target.Add(Def(235, "BSD LCA type 1", 683, 2, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3)));
            target.Add(Def(236, "BSD LCA type 2", 685, 2, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3)));
            // Entries 237 to 241 are one-bit fields at 688 to 692 whose labels are offset by one:
            // Type 1 is 0 and Type 2 is 1.
            target.Add(Def(237, "RCTA type 1", 688, 1, Opts("Type 1", 0, "Type 2", 1)));
            target.Add(Def(238, "RCTA type 2", 689, 1, Opts("Type 1", 0, "Type 2", 1)));
            target.Add(Def(239, "RCTA type 3", 690, 1, Opts("Type 1", 0, "Type 2", 1)));
            target.Add(Def(240, "RCTA type 4", 691, 1, Opts("Type 1", 0, "Type 2", 1)));
            target.Add(Def(241, "RCTA type 5", 692, 1, Opts("Type 1", 0, "Type 2", 1)));
            // The last and highest entry of this table: 2 bits at 696 and 697.
            target.Add(Def(242, "RCTA type 6", 696, 2, Opts("Not present", 0, "Type 1", 1, "Type 2", 2, "Type 3", 3)));
        }

        /// <summary>
        /// Builds 41 entries in which every field is one whole byte: entry k starts at bit 8 × (k −
        /// 1) with width 8, so entry 1 is bits 0 to 7 and entry 41 is bits 320 to 327, with no gaps
        /// or overlaps. Every option value has exactly one bit set (1, 2, 4, up to 128), so a byte
        /// matches a named option only when it equals one of those listed powers of two, and values
        /// such as 0 or 3 have no name.
        /// </summary>
        private static void AddCufTable2(List<ParameterDefinition> target)
        {
            // Value 1 is named Cannot select or Cannot Select in every entry of this table except
            // entry 7, which names only 64 and 128.
            target.Add(Def(1, "Turn Power Source", 0, 8, Opts("Cannot Select", 1, "IG1", 64, "IG1 or ACC", 128)));
            target.Add(Def(2, "Comfort flasher", 8, 8, Opts("Cannot select", 1, "Enabled", 64, "Disabled", 128)));
            target.Add(Def(3, "Comfort flasher custom", 16, 8, Opts("Cannot select", 1, "Operation (800msec)", 32, "Operation (400msec)", 64)));
            // This entry uses all eight single-bit values, 1 through 128, so every power of two
            // that fits a byte has a name.
            target.Add(Def(4, "Hazard answer back", 24, 8, Opts("Cannot select", 1, "Lock:0 Unlock:0", 2, "Lock:2 Unlock:0", 4, "Lock:0 Unlock:1", 8, "Lock:2 Unlock:1", 16, "Lock:0 Unlock:2", 32, "Lock:1 Unlock:0", 64, "Lock:1 Unlock:2", 128)));
            target.Add(Def(5, "Front wiper operation", 32, 8, Opts("Cannot select", 1, "Operation", 4, "Inhibit", 128)));
            target.Add(Def(6, "Front wiper operation(RLS)", 40, 8, Opts("Cannot select", 1, "Rain sensitive", 32, "Speed sensitive", 64, "Inhibit", 128)));
            target.Add(Def(7, "Wiper washr", 48, 8, Opts("Operation", 64, "Inhibit (Only Washer operation)", 128)));
            // All eight single-bit values are named again, but label order does not follow value
            // order: 16sec is 2 while 8sec is 128.
            target.Add(Def(8, "Interval timer of rear wiper", 56, 8, Opts("Cannot select", 1, "16sec", 2, "4sec", 4, "0sec", 8, "16sec with Lo", 16, "8sec with Lo", 32, "4sec with Lo", 64, "8sec", 128)));
            target.Add(Def(9, "P/W main SW during P/W locked", 64, 8, Opts("Cannot select", 1, "Disabled", 64, "Enable", 128)));
            target.Add(Def(10, "Power window Key-OFF timer", 72, 8, Opts("Cannot select", 1, "600sec", 16, "180sec", 32, "30sec", 64, "0sec (Disabled)", 128)));
            target.Add(Def(11, "During KEY-OFF timer", 80, 8, Opts("Cannot select", 1, "Disabled", 64, "Enable", 128)));
            target.Add(Def(12, "Auto fold mirror", 88, 8, Opts("Cannot select", 1, "Open/Close by keyless", 16, "Open/Close by IG1", 32, "Open by vehicle speed", 64, "Disabled", 128)));
            target.Add(Def(13, "Head lamp auto cut Custom", 96, 8, Opts("Cannot select", 1, "C-spec.", 8, "A-spec.", 16, "D-spec.", 32, "B-spec.", 64, "Disabled", 128)));
            target.Add(Def(14, "Head lamp auto cut Custom for F-spec", 104, 8, Opts("Cannot select", 1, "1min", 32, "3min", 64, "Disabled", 128)));
            target.Add(Def(15, "Sensitivity for auto light", 112, 8, Opts("Cannot select", 1, "More insensitive", 16, "Insensitive", 32, "Normal", 64, "Sensitive", 128)));
            target.Add(Def(16, "Sensitivity for auto light(RLS)", 120, 8, Opts("Cannot select", 1, "The highest sensitive", 8, "Higher sensitive", 16, "Default", 32, "Lower sensitive", 64, "The lowest sensitive", 128)));
            target.Add(Def(17, "Auto Light Linked Wiper", 128, 8, Opts("Cannot select", 1, "Enable", 64, "Disabled", 128)));
            target.Add(Def(18, "Auto door unlock by P position", 136, 8, Opts("Cannot select", 1, "Enabled by shift P position when P/W unlock", 32, "Always enabled by shift P position", 64, "Disabled", 128)));
            target.Add(Def(19, "Interior illumination control", 144, 8, Opts("Cannot select", 1, "Same as exterior light", 32, "Late", 64, "Normal", 128)));
            target.Add(Def(20, "Door sync Room lamp auto cut timer", 152, 8, Opts("Cannot select", 1, "Operation 30min", 64, "Disabled", 128)));
            target.Add(Def(21, "ACC auto cut timer", 160, 8, Opts("Cannot select", 1, "30min", 64, "Disabled", 128)));
            target.Add(Def(22, "Door Unlock Mode", 168, 8, Opts("Cannot select", 1, "Dr door unlock", 64, "All door unlock", 128)));
            // Four settings take 16, 32, 64 and 128, with 1 as Cannot select; 2, 4 and 8 are
            // unnamed here.
            target.Add(Def(23, "Horn chirp by RKE", 176, 8, Opts("Cannot select", 1, "By double lock any time", 16, "By every lock at day time only when auto light swi", 32, "By every lock any time", 64, "Not sound horn", 128)));
            target.Add(Def(24, "Timer lock timer", 184, 8, Opts("Cannot select", 1, "180sec", 16, "120sec", 32, "60sec", 64, "30sec", 128)));
            target.Add(Def(25, "Multi mode RKE custom", 192, 8, Opts("Cannot select", 1, "D-spec", 16, "C-spec", 32, "A-spec", 64, "Disabled", 128)));
            // All eight single-bit values are used, and as the value doubles the named time falls,
            // from 180sec at 2 to 0sec at 128 by way of 7.5sec at 64.
            target.Add(Def(26, "Room lamp delay timer with door", 200, 8, Opts("Cannot select", 1, "180sec", 2, "120sec", 4, "60sec", 8, "30sec", 16, "15sec", 32, "7.5sec", 64, "0sec", 128)));
            target.Add(Def(27, "Security Alarm custom", 208, 8, Opts("Cannot select", 1, "Enable", 64, "Disabled", 128)));
            target.Add(Def(28, "Buzzer answer back", 216, 8, Opts("Cannot select", 1, "At KOS and RKE operation", 16, "At RKE operation", 32, "At KOS operation", 64, "Not sound buzzer", 128)));
            target.Add(Def(29, "KOS feature", 224, 8, Opts("Cannot select", 1, "Both feature disabled", 16, "Engine starter feature enabled", 32, "Door entry feature enabled", 64, "Both feature enabled", 128)));
            target.Add(Def(30, "KOS Unlock disable time", 232, 8, Opts("Cannot select", 1, "5sec", 32, "3sec", 64, "0sec", 128)));
            target.Add(Def(31, "Outer Buzzer Volume", 240, 8, Opts("Cannot select", 1, "Vol. 3", 32, "Vol. 2", 64, "Vol. 1", 128)));
            target.Add(Def(32, "Fob detected to get out of car", 248, 8, Opts("Cannot select", 1, "Disabled", 64, "Enable", 128)));
            target.Add(Def(33, "Dead Lock Operation", 256, 8, Opts("Cannot select", 1, "Once", 64, "Twice", 128)));
            target.Add(Def(34, "Remote Engine starter answer back", 264, 8, Opts("Cannot select", 1, "Enable", 64, "Disabled", 128)));
            target.Add(Def(35, "ACC power auto cut(OSS)", 272, 8, Opts("Cannot select", 1, "60min", 32, "30min", 64, "Disabled", 128)));
            target.Add(Def(36, "Auto Door Lock by Vehicle Speed", 280, 8, Opts("Cannot select", 1, "Non-relock type", 32, "Relock type", 64, "Disabled", 128)));
            target.Add(Def(37, "Remote Function", 288, 8, Opts("Cannot select", 1, "Enable", 64, "Disabled", 128)));
            target.Add(Def(38, "Rear wiper Synchronized with reverse gear", 296, 8, Opts("Cannot select", 1, "Enabled when front or rear wiper switch is ON", 64, "Enabled when rear wiper switch is ON", 128)));
            target.Add(Def(39, "Auto door unlock by ignition lock position", 304, 8, Opts("Cannot select", 1, "Enabled by ignition lock position when P/W unlock", 32, "Always enabled by ignition lock position", 64, "Disabled", 128)));
            target.Add(Def(40, "Coming Home Light", 312, 8, Opts("Cannot select", 1, "180sec", 8, "60sec", 16, "30sec", 32, "15sec", 64, "Disabled", 128)));
            // The last entry of this table, at bit 320 = 8 × 40, so the table spans bits 0 to 327.
            target.Add(Def(41, "Welcome Light", 320, 8, Opts("Cannot select", 1, "Head lamp", 32, "Small lamp", 64, "Disabled", 128)));
        }

        /// <summary>
        /// Builds 30 entries, indices 1 to 30. The first four start on byte boundaries (offsets 0,
        /// 8, 16 and 24); after that offsets are sparse, and entry 30 at bit 120 with width 3 is
        /// the highest, reaching bit 122.
        /// </summary>
        private static void AddKonEngineTable3(List<ParameterDefinition> target)
        {
            // An 8-bit field at 0 to 7 with named values 0 to 3, 71 and 128 to 137. The 71 option
            // is listed last, but each option carries its own value, so its place in the list does
            // not change what is stored.
            target.Add(Def(1, "Vehicle Line", 0, 8, Opts(
 "4B45 (Outlander)", 0, "4B45V (Out Phev)", 1, "3X45V (C-Suv Phev)", 2, "Eclipse Cross", 3, "3H41 (Lancer)", 128, "3H41Evo", 129,
 "3H41Z (Lancer)", 130, "3H44S (Lancer Sportback)", 131, "3H45X (Outlander)", 132, "3H45W (Delica)", 133, "3X45 (ASX/RVR/Out Sport)", 134,
 "3R00 (Peugeot)", 135, "3M00 (Pajero)", 136, "4A00 (Citroen)", 137, "RN", 71)));
            // Each value is twice the two-digit year: 2006 My is 12, 2006.5 My is 13 and 2023.5 My
            // is 47. The final --- option uses 6, outside that sequence, and sits last in the list
            // although it is the smallest value.
            target.Add(Def(2, "Model Year", 8, 8, Opts(
 "2006 My", 12, "2006.5 My", 13, "2007 My", 14, "2007.5 My", 15, "2008 My", 16, "2008.5 My", 17, "2009 My", 18, "2009.5 My", 19, "2010 My", 20,
 "2010.5 My", 21, "2011 My", 22, "2011.5 My", 23, "2012 My", 24, "2012.5 My", 25, "2013 My", 26, "2013.5 My", 27, "2014 My", 28, "2014.5 My", 29,
 "2015 My", 30, "2015.5 My", 31, "2016 My", 32, "2016.5 My", 33, "2017 My", 34, "2017.5 My", 35, "2018 My", 36, "2018.5 My", 37, "2019 My", 38,
 "2019.5 My", 39, "2020 My", 40, "2020.5 My", 41, "2021 My", 42, "2021.5 My", 43, "2022 My", 44, "2022.5 My", 45, "2023 My", 46, "2023.5 My", 47,
 "---", 6)));
            // A 4-bit field at 16 to 19 naming the contiguous values 0 to 10; 11 to 15 are
            // unnamed.
            target.Add(Def(3, "Destination", 16, 4, Opts(
 "DOM", 0, "EXP", 1, "NAS", 2, "EU", 3, "MMAL", 4, "GCC", 5, "TAIWAN (GCC)", 6, "GENERAL EXPORT (JAPAN SPEC)", 7, "GENERAL EXPORT (EU SPEC)", 8,
 "INDIA (KD)", 9, "GENERAL EXPORT (NAS SPEC)", 10)));
            // A 4-bit field at 24 to 27 in which all sixteen values 0 to 15 are named.
            target.Add(Def(4, "Detail Destination", 24, 4, Opts(
 "Detail destination not defined", 0, "USA (49states)", 1, "USA (California)", 2, "Hongkong", 3, "Burunei", 4, "Singapore", 5, "Newzealand", 6, "Malaysia", 7,
 "Puerto Rico", 8, "Mexico", 9, "Canada", 10, "USA", 11, "South Africa", 12, "England", 13, "Argentina", 14, "USA (50states)", 15)));
            // A 4-bit field at 36 to 39 in which Type n is stored as n for 1 to 13; 0, 14 and 15
            // are unnamed.
            target.Add(Def(5, "Engine type", 36, 4, Opts(
 "Type 1", 1, "Type 2", 2, "Type 3", 3, "Type 4", 4, "Type 5", 5, "Type 6", 6, "Type 7", 7, "Type 8", 8, "Type 9", 9, "Type 10", 10, "Type 11", 11, "Type 12", 12, "Type 13", 13)));
            target.Add(Def(6, "Final drive", 42, 1, Opts("2WD", 0, "4WD", 1)));
            // A 4-bit field at 48 to 51 naming 0 to 10; the ratio texts are display labels only,
            // and the stored value is the index given beside each one.
            target.Add(Def(7, "Final gear ratio", 48, 4, Opts("5MT/6MT", 0, "6.466", 1, "6.120", 2, "03", 3, "4.062", 4, "3.571", 5, "4.625", 6, "5.407", 7, "3.360", 8, "6.026", 9, "6.386", 10)));
            // Holds the same seventeen circumference sizes as entry 80 of the first table, again
            // storing each number as itself, here in 16 bits at 64 to 79.
            target.Add(Def(8, "Tire circumference", 64, 16, Opts(
 "1748", 1748, "1784", 1784, "1895", 1895, "1930", 1930, "2005", 2005, "2010", 2010, "2030", 2030, "2070", 2070, "2090", 2090, "2165", 2165, "2220", 2220, "2230", 2230,
 "2290", 2290, "2305", 2305, "2360", 2360, "2375", 2375, "2400", 2400)));
            // From here most entries are one-bit presence flags with Not present 0 and Present 1,
            // each occupying only its own bit.
            target.Add(Def(9, "IMMOBILIZER", 80, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(10, "AS&G", 81, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(11, "ABS", 82, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(12, "ASC", 83, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(13, "EPS", 84, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(14, "ECO INDICATOR", 85, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(15, "Adaptive cruise control", 86, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(16, "ECO MODE SW", 87, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(17, "Power window Dr", 88, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(18, "Power window As", 89, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(19, "Power window RR", 90, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(20, "Power window RL", 91, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(21, "Power window BK", 92, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(22, "Sun roof", 93, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(23, "M/T OIL TEMP SENSOR", 94, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(24, "CRUISE CONTROL", 96, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(25, "SPEED LIMIT FUNC", 97, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(26, "CRUISE CONTROL OPTION CODING", 104, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(27, "SPEED LIMIT FUNC OPTION CODING", 105, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(28, "UMS (PAC) Control", 116, 1, Opts("Not present", 0, "Present", 1)));
            target.Add(Def(29, "EPB", 117, 1, Opts("Not present", 0, "Present", 1)));
            // A 3-bit field at 120 to 122 naming 0 to 6; value 7 fits the width but has no name.
            target.Add(Def(30, "software specification variation", 120, 3, Opts(
 "Variation № 0/default", 0, "Variation № 1", 1, "Variation № 2", 2, "Variation № 3", 3, "Variation № 4", 4, "Variation № 5", 5, "Variation № 6", 6)));
        }

        /// <summary>
        /// Replaces the contents of the three lists in place, so the caller keeps ownership and
        /// sees the new entries through its existing references. Arguments come in the order 1, 3,
        /// 2, matching the number in each parameter name, so a positional call must follow that
        /// order. Index numbering restarts at 1 in each table, so an Index identifies an entry only
        /// together with the list it came from. A null argument throws NullReferenceException at
        /// its Clear call.
        /// </summary>
        internal static void PopulateTables(List<ParameterDefinition> defsKon1, List<ParameterDefinition> defsKonEngine3, List<ParameterDefinition> defsCuf2)
        {
            // All three Clear calls run before any table is filled. If the same list is passed in
            // two slots, it is cleared twice and then receives both tables back to back, e.g. one
            // list passed as defsKon1 and defsCuf2 ends with 242 + 41 = 283 entries.
            defsKon1.Clear();
            defsKonEngine3.Clear();
            defsCuf2.Clear();
            // If a builder throws, for instance from a bad Opts argument, the list it was filling
            // keeps the entries added so far and the lists filled after it stay empty.
            AddKonTable1(defsKon1);
            AddKonEngineTable3(defsKonEngine3);
            AddCufTable2(defsCuf2);
        }
    }
}
