// Stand-in for the scale behind the SCL1: stream driver (part of the M3060.Drivers.DriverInterface stand-in).
//
// The load on the scale is read from a file (env M3060_WEIGHT_FILE, default <M3060_STUBS>/weight): a number
// as text in the calibration unit, e.g. "12.5", optionally followed by the word "motion" ("12.5 motion").
// The load cell gives A/D counts = 100000 + 100 per unit of load; gross = (counts - zero counts) x span
// factor (calibrated: 100000 and 0.01 at first) less the zero offset. The scale's state (zero, tare, value
// type, unit, hold, accumulation, calibration) is kept in <M3060_STUBS>/scale and read fresh on each
// request, so all programs share one scale. Capacity, division, centre of zero (in divisions), enabled
// units, calibration unit and weight come from \ALNEREX_DRV1\ScaleConfig.dat when it holds them (else
// 10000, 0.1, 0.25, lb kg g oz, lb, 10000). Overload: gross above capacity; underload: gross below -20
// divisions. Requests are answered at once: each signals its *_COMPLETE_EVENT with the result code as event
// data (M3060.Weighing's *_REQUEST_RESULTS, or frmCalibration.ErrorType for calibration; 0 is success).
// Each entry into overload and underload seen on a data request or tick of the update loop is counted
// (IOCTL 13 GET_COUNTERS, 14 RESET_COUNTERS). STORE_CALIB_EVENT writes the calibration to
// \ALNEREX_DRV1\calib.dat (Persist.RecallCalib's layout: check word 0x5A5A, zero counts, span counts,
// capacity, division, span factor, zero counts, calibration weight, unit); RECALL_CALIB_EVENT loads it back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace M3060.Drivers
{
    internal static class ScaleDriver
    {
        const string ConfigFile = "/ALNEREX_DRV1/ScaleConfig.dat";
        const string CalibFile = "/ALNEREX_DRV1/calib.dat";
        const int CalibCheck = 0x5A5A;
        const double LoadCellZero = 100000;
        const double LoadCellCountsPerUnit = 100;
        static readonly string StateFile = Path.Combine(DriverInterface.StateDir, "scale");
        static readonly string WeightFile = Environment.GetEnvironmentVariable("M3060_WEIGHT_FILE") ?? Path.Combine(DriverInterface.StateDir, "weight");
        // Units per lb, in UNITS order: LB, KG, G, OZ, CUSTOM_1, CUSTOM_2.
        static readonly double[] PerLb = { 1, 0.45359237, 453.59237, 16, 1, 1 };
        static readonly object Sync = new object();

        // Result codes: the *_REQUEST_RESULTS values (UNDERLOAD_ERROR 1 and OVERLOAD_ERROR 2 in each).
        const uint UNDERLOAD = 1, OVERLOAD = 2;
        const uint ZERO_MOTION = 4;
        const uint TARE_OVER_CAPACITY = 3, TARE_NEGATIVE_WEIGHT = 4, TARE_MOTION = 5;
        const uint PRINT_MOTION = 4;
        const uint ACCUM_NEGATIVE_WEIGHT = 4, ACCUM_MOTION = 5;
        // frmCalibration.ErrorType values.
        const uint CAL_RESOLUTION = 2, CAL_WEIGHT = 3, CAL_MOTION = 4;

        // One reading of the scale with the state and settings it was made with (weights in the
        // calibration unit).
        class Reading
        {
            public Dictionary<string, double> State = new Dictionary<string, double> {
                { "calZero", LoadCellZero }, { "span", 1 / LoadCellCountsPerUnit }, { "zero", 0 }, { "tare", 0 },
                { "type", 0 }, { "unit", 0 }, { "hold", 0 }, { "accum", 0 }, { "accumCount", 0 },
                { "calCapacity", 0 }, { "calDivision", 0 }, { "calWeight", 0 }, { "factorySpan", 0 },
                { "over", 0 }, { "under", 0 }, { "overCount", 0 }, { "underCount", 0 }, { "configCode", 0 } };
            public double Capacity = 10000, Division = 0.1, CenterOfZero = 0.25, CalWeight = 10000;
            public int UnitMask = 0x0F, CalUnit;
            public int Counts;
            public bool Motion;
            public double Gross, Net;
            public bool Over { get { return Gross > Capacity; } }
            public bool Under { get { return Gross < -20 * Division; } }
        }

        static Reading Read()
        {
            Reading s = new Reading();
            double load = 0;

            if (File.Exists(StateFile))
                foreach (string line in File.ReadAllLines(StateFile))
                {
                    string[] pair = line.Split('=');
                    s.State[pair[0]] = double.Parse(pair[1], CultureInfo.InvariantCulture);
                }
            try
            {
                byte[] config = File.ReadAllBytes(ConfigFile);
                if (config.Length >= 224 && BitConverter.ToInt32(config, 0) == 0xA5AA)
                {
                    s.UnitMask = BitConverter.ToInt32(config, 4);
                    s.CenterOfZero = BitConverter.ToDouble(config, 96);
                    s.CalUnit = BitConverter.ToInt32(config, 196);
                    s.Capacity = BitConverter.ToDouble(config, 200);
                    s.Division = BitConverter.ToDouble(config, 208);
                    s.CalWeight = BitConverter.ToDouble(config, 216);
                }
            }
            catch (IOException)
            {
            }
            try
            {
                string[] words = File.ReadAllText(WeightFile).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                s.Motion = Array.IndexOf(words, "motion") > 0;
                if (words.Length > 0)
                    double.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out load);
            }
            catch (IOException)
            {
            }
            s.Counts = (int)Math.Round(LoadCellZero + load * LoadCellCountsPerUnit);
            s.Gross = (s.Counts - s.State["calZero"]) * s.State["span"] - s.State["zero"];
            s.Net = s.Gross - s.State["tare"];
            return s;
        }

        static void Save(Reading s)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, double> pair in s.State)
                text.Append(pair.Key + "=" + pair.Value.ToString("R", CultureInfo.InvariantCulture) + "\n");
            Directory.CreateDirectory(DriverInterface.StateDir);
            DriverInterface.WriteFileAtomic(StateFile, Encoding.ASCII.GetBytes(text.ToString()));
        }

        // Reads the scale, applies the change, stores the state and signals the completion event (if
        // any) with the change's result.
        static void Change(Func<Reading, uint> change, string completeEvent)
        {
            uint result;
            lock (Sync)
            {
                Reading s = Read();
                result = change(s);
                Save(s);
            }
            if (completeEvent != null)
                DriverInterface.Signal(completeEvent, result, true);
        }

        /// <summary>
        /// The named events the scale acts on. Returns false for events that are not the scale's.
        /// </summary>
        internal static bool OnEvent(string name)
        {
            try
            {
                switch (name)
                {
                    case "PUSHBUTTON_ZERO_EVENT":
                        Change(s => s.Motion ? ZERO_MOTION : s.Over ? OVERLOAD : s.Under ? UNDERLOAD : Set(s, "zero", s.State["zero"] + s.Gross), "ZERO_COMPLETE_EVENT");
                        return true;
                    case "PUSHBUTTON_TARE_EVENT":
                        Change(s => s.Motion ? TARE_MOTION : s.Over ? OVERLOAD : s.Under ? UNDERLOAD : s.Gross <= 0 ? TARE_NEGATIVE_WEIGHT
                                    : Set(s, "tare", s.Gross) + Set(s, "type", 1), "TARE_COMPLETE_EVENT");
                        return true;
                    case "CYCLE_TYPE_EVENT":
                        // GROSS -> NET -> TARE -> GROSS
                        Change(s => Set(s, "type", (s.State["type"] + 1) % 3), null);
                        return true;
                    case "CYCLEUNITS_EVENT":
                        Change(s => {
                            for (int i = 1; i <= 6; i++)
                                if ((s.UnitMask & (1 << (((int)s.State["unit"] + i) % 6))) != 0)
                                    return Set(s, "unit", ((int)s.State["unit"] + i) % 6);
                            return 0;
                        }, null);
                        return true;
                    case "PUSHBUTTON_HOLD_EVENT":
                        Change(s => Set(s, "hold", 1 - s.State["hold"]), null);
                        return true;
                    case "CAL_ZERO_EVENT":
                    case "FACTORY_CAL_ZERO_EVENT":
                        Change(s => s.Motion ? CAL_MOTION : Set(s, "calZero", s.Counts) + Set(s, "zero", 0), "CALIB_ZERO_COMPLETE_EVENT");
                        return true;
                    case "CAL_SPAN_EVENT":
                        Change(s => {
                            double weight = s.State["calWeight"] > 0 ? s.State["calWeight"] : s.CalWeight;
                            double capacity = s.State["calCapacity"] > 0 ? s.State["calCapacity"] : s.Capacity;
                            return s.Motion ? CAL_MOTION : weight < capacity / 100 ? CAL_WEIGHT : s.Counts <= s.State["calZero"] ? CAL_RESOLUTION
                                : Set(s, "span", weight / (s.Counts - s.State["calZero"])) + Set(s, "zero", 0);
                        }, "CALIB_SPAN_COMPLETE_EVENT");
                        return true;
                    case "FACTORY_CAL_SPAN_EVENT":
                        // The calibrator box at 1 mV/V: records the counts per mV/V; the weighing span stays.
                        Change(s => s.Motion ? CAL_MOTION : s.Counts <= s.State["calZero"] ? CAL_RESOLUTION
                                    : Set(s, "factorySpan", s.Counts - s.State["calZero"]), "CALIB_SPAN_COMPLETE_EVENT");
                        return true;
                    case "STORE_CALIB_EVENT":
                        Change(s => StoreCalibration(s), null);
                        return true;
                    case "RECALL_CALIB_EVENT":
                        Change(s => {
                            byte[] cal = File.Exists(CalibFile) ? File.ReadAllBytes(CalibFile) : new byte[0];
                            return cal.Length < 49 || BitConverter.ToInt32(cal, 0) != CalibCheck ? 0
                                : Set(s, "calZero", BitConverter.ToInt32(cal, 4)) + Set(s, "span", BitConverter.ToDouble(cal, 28));
                        }, null);
                        return true;
                    case "ABORT_CALIB_EVENT":
                    case "AS_IS_CALIB_EVENT":
                        // Taken: a calibration here is finished by the time these can come.
                        return true;
                }
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }

        static uint Set(Reading s, string key, double value)
        {
            s.State[key] = value;
            return 0;
        }

        static uint StoreCalibration(Reading s)
        {
            byte[] cal = new byte[64];
            double weight = s.State["calWeight"] > 0 ? s.State["calWeight"] : s.CalWeight;
            BitConverter.GetBytes(CalibCheck).CopyTo(cal, 0);
            BitConverter.GetBytes((int)s.State["calZero"]).CopyTo(cal, 4);
            BitConverter.GetBytes((int)Math.Round(weight / s.State["span"])).CopyTo(cal, 8);
            BitConverter.GetBytes(s.State["calCapacity"] > 0 ? s.State["calCapacity"] : s.Capacity).CopyTo(cal, 12);
            BitConverter.GetBytes(s.State["calDivision"] > 0 ? s.State["calDivision"] : s.Division).CopyTo(cal, 20);
            BitConverter.GetBytes(s.State["span"]).CopyTo(cal, 28);
            BitConverter.GetBytes((int)s.State["calZero"]).CopyTo(cal, 36);
            BitConverter.GetBytes(weight).CopyTo(cal, 40);
            cal[48] = (byte)s.CalUnit;
            DriverInterface.WriteFileAtomic(CalibFile, cal);
            return 0;
        }

        // Counts an entry into overload or underload; true when the state changed.
        static bool Count(Reading s)
        {
            bool changed = false;
            if (s.Over != (s.State["over"] != 0))
            {
                s.State["overCount"] += s.Over ? 1 : 0;
                s.State["over"] = s.Over ? 1 : 0;
                changed = true;
            }
            if (s.Under != (s.State["under"] != 0))
            {
                s.State["underCount"] += s.Under ? 1 : 0;
                s.State["under"] = s.Under ? 1 : 0;
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// One look at the scale by the driver's update loop: counts overload and underload.
        /// </summary>
        internal static void Watch()
        {
            lock (Sync)
            {
                Reading s = Read();
                if (Count(s))
                    Save(s);
            }
        }

        internal static int IoControl(uint code, byte[] input, byte[] output)
        {
            switch (code)
            {
                case 2:     // GET_DISPLAY_DATA
                case 11:    // GET_PRINT_DATA
                case 12:    // GET_ACCUM_DATA
                    if (output.Length < 81)
                        return -1;
                    lock (Sync)
                    {
                        Reading s = Read();
                        if (Count(s))
                            Save(s);
                        return Data(s, output);
                    }
                case 3:     // LOAD_SCALE_CONFIG: the settings are read on each request; tell the programs
                    DriverInterface.Signal("CHECK_CONFIGURATION_EVENT", 0, true);
                    return 0;
                case 4:     // SET_CALIBRATION_SETTINGS: capacity, division, calibration weight
                    if (input.Length < 32)
                        return -1;
                    Change(s => Set(s, "calCapacity", BitConverter.ToDouble(input, 0)) + Set(s, "calDivision", BitConverter.ToDouble(input, 8))
                                + Set(s, "calWeight", BitConverter.ToDouble(input, 16)), null);
                    return 0;
                case 5:     // SET_CALIBRATION_CONFIG_CODE: a double
                    if (input.Length < 8)
                        return -1;
                    Change(s => Set(s, "configCode", BitConverter.ToDouble(input, 0)), null);
                    return 0;
                case 6:     // ADJUST_SPAN_UP / ADJUST_SPAN_DOWN: one division at capacity
                case 7:
                    Change(s => {
                        double division = s.State["calDivision"] > 0 ? s.State["calDivision"] : s.Division;
                        double capacity = s.State["calCapacity"] > 0 ? s.State["calCapacity"] : s.Capacity;
                        return Set(s, "span", s.State["span"] * (code == 6 ? 1 + division / capacity : 1 - division / capacity));
                    }, null);
                    return 0;
                case 8:     // SET_TARE: a value in the shown unit
                    if (input.Length < 8)
                        return -1;
                    Change(s => {
                        double tare = BitConverter.ToDouble(input, 0) * PerLb[s.CalUnit] / PerLb[(int)s.State["unit"]];
                        return tare < 0 ? TARE_NEGATIVE_WEIGHT : tare > s.Capacity ? TARE_OVER_CAPACITY
                            : Set(s, "tare", tare) + Set(s, "type", tare > 0 ? 1 : 0);
                    }, "TARE_COMPLETE_EVENT");
                    return 0;
                case 9:     // REQUEST_PRINT
                    Change(s => s.Motion ? PRINT_MOTION : s.Over ? OVERLOAD : s.Under ? UNDERLOAD : 0, "PRINT_COMPLETE_EVENT");
                    return 0;
                case 10:    // REQUEST_ACCUM
                    Change(s => s.Motion ? ACCUM_MOTION : s.Over ? OVERLOAD : s.Under ? UNDERLOAD : s.Net <= 0 ? ACCUM_NEGATIVE_WEIGHT
                                : Set(s, "accum", s.State["accum"] + s.Net) + Set(s, "accumCount", s.State["accumCount"] + 1), "ACCUM_COMPLETE_EVENT");
                    return 0;
                case 13:    // GET_COUNTERS: over and under counters, then two unused ints
                    if (output.Length < 16)
                        return -1;
                    lock (Sync)
                    {
                        Reading s = Read();
                        BitConverter.GetBytes((int)s.State["overCount"]).CopyTo(output, 0);
                        BitConverter.GetBytes((int)s.State["underCount"]).CopyTo(output, 4);
                    }
                    return 16;
                case 14:    // RESET_COUNTERS
                    Change(s => Set(s, "overCount", 0) + Set(s, "underCount", 0), null);
                    return 0;
                case 15:    // SET_UNIT
                    if (input.Length < 1 || input[0] > 5)
                        return -1;
                    Change(s => Set(s, "unit", input[0]), null);
                    return 0;
                case 17:    // RESET_CALIBRATION: back from the settings of IOCTL 4 to the configured ones
                    Change(s => Set(s, "calCapacity", 0) + Set(s, "calDivision", 0) + Set(s, "calWeight", 0), null);
                    return 0;
                default:
                    return 0;
            }
        }

        // The 81-byte block, as Scale.getEventData unpacks it: weights in the shown unit, rounded to the division.
        static int Data(Reading s, byte[] output)
        {
            int unit = (int)s.State["unit"];
            int type = (int)s.State["type"];
            double toUnit = PerLb[unit] / PerLb[s.CalUnit];
            int places = 0;
            while (places < 6 && Math.Abs(Math.Round(s.Division * Math.Pow(10, places)) - s.Division * Math.Pow(10, places)) > 1e-6)
                places++;
            Func<double, double> shown = w => Math.Round(Math.Round(w * toUnit / s.Division) * s.Division, places) + 0.0;
            double gross = shown(s.Gross), tare = shown(s.State["tare"]), net = shown(s.Net);
            double[] values = { gross, tare, net, type == 0 ? gross : type == 1 ? net : tare, s.Division, s.Capacity * toUnit, shown(s.State["accum"]), 0 };

            for (int i = 0; i < values.Length; i++)
                BitConverter.GetBytes(values[i]).CopyTo(output, 8 * i);
            BitConverter.GetBytes(s.Counts).CopyTo(output, 64);
            BitConverter.GetBytes((int)s.State["accumCount"]).CopyTo(output, 68);
            output[72] = (byte)(s.Motion ? 1 : 0);
            output[73] = (byte)(Math.Abs(s.Gross * toUnit) <= s.CenterOfZero * s.Division ? 1 : 0);
            output[74] = (byte)(s.Over ? 1 : 0);
            output[75] = (byte)(s.Under ? 1 : 0);
            output[76] = (byte)s.State["hold"];
            output[77] = (byte)unit;
            output[78] = (byte)places;
            output[79] = (byte)type;
            return 81;
        }
    }
}
