/*
 * Bundles the callbacks the service form uses to drive fMain into one object: fifteen delegate
 * signatures come first, then one get-only property per callback, each set once by the constructor
 * from the argument in the same position. A caller builds the object with every callback at once
 * and hands it to the service form, which then only invokes the properties. Nothing is stored here
 * except the delegates. Most calibration callbacks repeat one pattern per hardware stage: enable
 * the calibration, get the current offset and its unit, set it, write it, and read it back.
 */
using MainSolution;

namespace DralaDex
{
    #region Delegates
    /// <summary>
    /// Parameterless int callback shared by CloseService, GetCpBandwidth, EnableStopSweepPPM and
    /// every Read…Offset property except ReadBBandFreqOffset, which takes a bool instead.
    /// </summary>
    public delegate int ServiceCmdDelegate();
    /// <summary>
    /// Used only by EnableFwServiceMode; besides the on/off flag it passes a bool array named
    /// firstEnCalibration to the callee.
    /// </summary>
    public delegate int ServiceEnableFwDelegate(bool flag, bool[] firstEnCalibration);
    /// <summary>
    /// Value plus unit text; shared by the setters for center, span, IF2 reference and PLL1
    /// reference frequency, so these four are interchangeable to the compiler.
    /// </summary>
    public delegate int ServiceSetValueDelegate(double value, string unit);
    /// <summary>
    /// Takes the unit the caller wants and returns the value as a double; used by the frequency
    /// getters and by GetMk0Value.
    /// </summary>
    public delegate double ServiceGetValueUnitDelegate(string unit);
    /// <summary>
    /// Only SetCpBandwidth uses this integer setter; its getter, GetCpBandwidth, is a plain
    /// ServiceCmdDelegate returning int.
    /// </summary>
    public delegate int ServiceSetIntDelegate(int value);
    /// <summary>
    /// Parameterless double getter for the reference level and for each calibration offset; the
    /// unit of each value comes from a separate ServiceGetTextDelegate.
    /// </summary>
    public delegate double ServiceGetValueDelegate();
    /// <summary>
    /// Used by EnableClockFreqCalib and EnableBBandLevCalib only; both pass a previous center
    /// frequency as text along with the flag.
    /// </summary>
    public delegate int ServiceEnableCalibDelegate(bool flag, string oldCenterFreq);
    /// <summary>
    /// Returns text: the unit of each offset, and the PPM status for GetStatusPPM.
    /// </summary>
    public delegate string ServiceGetTextDelegate();
    /// <summary>
    /// Frequency offsets are set and written as text plus an isDeltaFreq flag, while level offsets
    /// use ServiceSetTextDelegate with text only.
    /// </summary>
    public delegate int ServiceSetTextFlagDelegate(string txt, bool isDeltaFreq);
    /// <summary>
    /// Single-flag callback for most Enable…Calib properties, EnCommandPPM, EnPll1Reference and
    /// ReadBBandFreqOffset.
    /// </summary>
    public delegate int ServiceEnableDelegate(bool flag);
    /// <summary>
    /// Text-only setter used by Set…LevOffset and Write…LevOffset of every level calibration.
    /// </summary>
    public delegate int ServiceSetTextDelegate(string txt);
    /// <summary>
    /// pllMode comes from the MainSolution namespace imported above; only EnLO1ModePPM uses this
    /// signature.
    /// </summary>
    public delegate int ServicePllModeDelegate(pllMode mode);
    /// <summary>
    /// Carries a batch of command strings with two flags, one saying whether the batch is a sweep
    /// and one allowing the sweep to be stopped.
    /// </summary>
    public delegate int ServiceSendCommandsDelegate(string[] cmds, bool isSweep, bool enStopSweep);
    /// <summary>
    /// Passes an int named changed, a frequency and its unit when a tuning row changes.
    /// </summary>
    public delegate int ServiceTuningRowDelegate(int changed, double freq, string unit);
    /// <summary>
    /// The second flag tells the callee whether the sweep was stopped manually.
    /// </summary>
    public delegate int ServiceEnableSweepDelegate(bool enable, bool manuallyStop);
    #endregion

    /// <summary>
    /// Interface between fMain and the service form (front-end calibration, EEPROM, PLL).
    /// The service form reaches fMain only through these callbacks, one per fMain method, with
    /// the same names; the constructor takes them in this order.
    /// </summary>
    public class ServiceFormInterface
    {
        /// <summary>
        /// All properties have private setters and only the constructor assigns them, so the set of
        /// callbacks is fixed for the object's lifetime.
        /// </summary>
        public ServiceCmdDelegate CloseService { get; private set; }
        /// <summary>
        /// The only property typed ServiceEnableFwDelegate.
        /// </summary>
        public ServiceEnableFwDelegate EnableFwServiceMode { get; private set; }
        /// <summary>
        /// SetCenterFrequency and SetSpanFrequency share a type, as do their getters below; passing
        /// them to the constructor in swapped order compiles without error.
        /// </summary>
        public ServiceSetValueDelegate SetCenterFrequency { get; private set; }
        public ServiceGetValueUnitDelegate GetCenterFrequency { get; private set; }
        public ServiceSetValueDelegate SetSpanFrequency { get; private set; }
        public ServiceGetValueUnitDelegate GetSpanFrequency { get; private set; }
        public ServiceSetIntDelegate SetCpBandwidth { get; private set; }
        /// <summary>
        /// Unlike SetCpBandwidth, this getter has no parameter and returns int.
        /// </summary>
        public ServiceCmdDelegate GetCpBandwidth { get; private set; }
        public ServiceGetValueDelegate GetReferenceLevel { get; private set; }
        /// <summary>
        /// IF2 reference frequency: getter and setter use the unit-aware signatures, like center
        /// and span.
        /// </summary>
        public ServiceGetValueUnitDelegate GetReferenceIf2Frequency { get; private set; }
        public ServiceSetValueDelegate SetReferenceIf2Frequency { get; private set; }
        /// <summary>
        /// Marker 0 value read in the unit the caller passes.
        /// </summary>
        public ServiceGetValueUnitDelegate GetMk0Value { get; private set; }
        /// <summary>
        /// Clock frequency calibration: enabled here, then read back through GetBBandFreqOffset,
        /// GetBBandFreqTuning and GetClockFsCorrection, each with its own unit getter.
        /// </summary>
        public ServiceEnableCalibDelegate EnableClockFreqCalib { get; private set; }
        public ServiceGetValueDelegate GetBBandFreqOffset { get; private set; }
        public ServiceGetValueDelegate GetBBandFreqTuning { get; private set; }
        public ServiceGetValueDelegate GetClockFsCorrection { get; private set; }
        public ServiceGetTextDelegate GetBBandFreqOffsetUnit { get; private set; }
        public ServiceGetTextDelegate GetClockFsCorrectionUnit { get; private set; }
        public ServiceGetTextDelegate GetBBandFreqTuningUnit { get; private set; }
        /// <summary>
        /// The baseband frequency group has no Set property; the offset is written directly as text
        /// with the isDeltaFreq flag.
        /// </summary>
        public ServiceSetTextFlagDelegate WriteBBandFreqOffset { get; private set; }
        /// <summary>
        /// Takes a bool, unlike the other Read…Offset callbacks, which take no argument.
        /// </summary>
        public ServiceEnableDelegate ReadBBandFreqOffset { get; private set; }
        /// <summary>
        /// Baseband level calibration: enable (with old center frequency), get value and unit, set,
        /// write, read.
        /// </summary>
        public ServiceEnableCalibDelegate EnableBBandLevCalib { get; private set; }
        public ServiceGetValueDelegate GetBBandLevOffset { get; private set; }
        public ServiceGetTextDelegate GetBBandLevOffsetUnit { get; private set; }
        public ServiceSetTextDelegate SetBBandLevOffset { get; private set; }
        public ServiceSetTextDelegate WriteBBandLevOffset { get; private set; }
        public ServiceCmdDelegate ReadBBandLevOffset { get; private set; }
        /// <summary>
        /// IF1 XOSC1 frequency group: the same six-callback pattern as the other stages, with
        /// frequency-style Set and Write taking the isDeltaFreq flag.
        /// </summary>
        public ServiceEnableDelegate EnableIf1Xosc1FreqCalib { get; private set; }
        public ServiceGetValueDelegate GetIf1Xosc1FreqOffset { get; private set; }
        public ServiceGetTextDelegate GetIf1Xosc1FreqOffsetUnit { get; private set; }
        public ServiceSetTextFlagDelegate SetIf1Xosc1FreqOffset { get; private set; }
        public ServiceSetTextFlagDelegate WriteIf1Xosc1FreqOffset { get; private set; }
        public ServiceCmdDelegate ReadIf1Xosc1FreqOffset { get; private set; }
        /// <summary>
        /// IF1 XOSC1 level group: Set and Write take text only.
        /// </summary>
        public ServiceEnableDelegate EnableIf1Xosc1LevCalib { get; private set; }
        public ServiceGetValueDelegate GetIf1Xosc1LevOffset { get; private set; }
        public ServiceGetTextDelegate GetIf1Xosc1LevOffsetUnit { get; private set; }
        public ServiceSetTextDelegate SetIf1Xosc1LevOffset { get; private set; }
        public ServiceSetTextDelegate WriteIf1Xosc1LevOffset { get; private set; }
        public ServiceCmdDelegate ReadIf1Xosc1LevOffset { get; private set; }
        /// <summary>
        /// IF1 XOSC2 groups mirror the XOSC1 groups member for member.
        /// </summary>
        public ServiceEnableDelegate EnableIf1Xosc2FreqCalib { get; private set; }
        public ServiceGetValueDelegate GetIf1Xosc2FreqOffset { get; private set; }
        public ServiceGetTextDelegate GetIf1Xosc2FreqOffsetUnit { get; private set; }
        public ServiceSetTextFlagDelegate SetIf1Xosc2FreqOffset { get; private set; }
        public ServiceSetTextFlagDelegate WriteIf1Xosc2FreqOffset { get; private set; }
        public ServiceCmdDelegate ReadIf1Xosc2FreqOffset { get; private set; }
        public ServiceEnableDelegate EnableIf1Xosc2LevCalib { get; private set; }
        public ServiceGetValueDelegate GetIf1Xosc2LevOffset { get; private set; }
        public ServiceGetTextDelegate GetIf1Xosc2LevOffsetUnit { get; private set; }
        public ServiceSetTextDelegate SetIf1Xosc2LevOffset { get; private set; }
        public ServiceSetTextDelegate WriteIf1Xosc2LevOffset { get; private set; }
        public ServiceCmdDelegate ReadIf1Xosc2LevOffset { get; private set; }
        /// <summary>
        /// Preamplifier level calibration has separate enable callbacks for the on and off states,
        /// but one get/unit/set/write/read set named for the on state.
        /// </summary>
        public ServiceEnableDelegate EnablePreamplOnLevCalib { get; private set; }
        public ServiceEnableDelegate EnablePreamplOffLevCalib { get; private set; }
        public ServiceGetValueDelegate GetPreamplOnLevOffset { get; private set; }
        public ServiceGetTextDelegate GetPreamplOnLevOffsetUnit { get; private set; }
        public ServiceSetTextDelegate SetPreamplOnLevOffset { get; private set; }
        public ServiceSetTextDelegate WritePreamplOnLevOffset { get; private set; }
        public ServiceCmdDelegate ReadPreamplOnLevOffset { get; private set; }
        /// <summary>
        /// Prefilter level group: one enable callback, then the usual five.
        /// </summary>
        public ServiceEnableDelegate EnablePrefilOnLevCalib { get; private set; }
        public ServiceGetValueDelegate GetPrefilOnLevOffset { get; private set; }
        public ServiceGetTextDelegate GetPrefilOnLevOffsetUnit { get; private set; }
        public ServiceSetTextDelegate SetPrefilOnLevOffset { get; private set; }
        public ServiceSetTextDelegate WritePrefilOnLevOffset { get; private set; }
        public ServiceCmdDelegate ReadPrefilOnLevOffset { get; private set; }
        /// <summary>
        /// IF1 PLL frequency group, text plus isDeltaFreq for Set and Write.
        /// </summary>
        public ServiceEnableDelegate EnableIf1PllFreqCalib { get; private set; }
        public ServiceGetValueDelegate GetIf1PllFreqOffset { get; private set; }
        public ServiceGetTextDelegate GetIf1PllFreqOffsetUnit { get; private set; }
        public ServiceSetTextFlagDelegate SetIf1PllFreqOffset { get; private set; }
        public ServiceSetTextFlagDelegate WriteIf1PllFreqOffset { get; private set; }
        public ServiceCmdDelegate ReadIf1PllFreqOffset { get; private set; }
        /// <summary>
        /// IF1 PLL level group, text-only Set and Write.
        /// </summary>
        public ServiceEnableDelegate EnableIf1PllLevCalib { get; private set; }
        public ServiceGetValueDelegate GetIf1PllLevOffset { get; private set; }
        public ServiceGetTextDelegate GetIf1PllLevOffsetUnit { get; private set; }
        public ServiceSetTextDelegate SetIf1PllLevOffset { get; private set; }
        public ServiceSetTextDelegate WriteIf1PllLevOffset { get; private set; }
        public ServiceCmdDelegate ReadIf1PllLevOffset { get; private set; }
        /// <summary>
        /// Attenuator level calibration: on and off enable callbacks like the preamplifier, with
        /// the remaining callbacks named for the on state.
        /// </summary>
        public ServiceEnableDelegate EnableAttenOnLevCalib { get; private set; }
        public ServiceEnableDelegate EnableAttenOffLevCalib { get; private set; }
        public ServiceGetValueDelegate GetAttenOnLevOffset { get; private set; }
        public ServiceGetTextDelegate GetAttenOnLevOffsetUnit { get; private set; }
        public ServiceSetTextDelegate SetAttenOnLevOffset { get; private set; }
        public ServiceSetTextDelegate WriteAttenOnLevOffset { get; private set; }
        public ServiceCmdDelegate ReadAttenOnLevOffset { get; private set; }
        /// <summary>
        /// PPM and PLL1 callbacks: enable PPM commands and the PLL1 reference, get and set that
        /// reference frequency, pick the LO1 PLL mode, read status text, send command batches and
        /// stop a sweep.
        /// </summary>
        public ServiceEnableDelegate EnCommandPPM { get; private set; }
        public ServiceEnableDelegate EnPll1Reference { get; private set; }
        public ServiceGetValueUnitDelegate GetReferencePll1Frequency { get; private set; }
        public ServiceSetValueDelegate SetReferencePll1Frequency { get; private set; }
        public ServicePllModeDelegate EnLO1ModePPM { get; private set; }
        public ServiceGetTextDelegate GetStatusPPM { get; private set; }
        public ServiceSendCommandsDelegate SendCommandsPPM { get; private set; }
        public ServiceCmdDelegate EnableStopSweepPPM { get; private set; }
        /// <summary>
        /// Tuning-row change and tuning-sweep enable.
        /// </summary>
        public ServiceTuningRowDelegate TuningRowChanged { get; private set; }
        public ServiceEnableSweepDelegate EnableTuningSweep { get; private set; }

        /// <summary>
        /// Parameters are positional and many share a delegate type, so the order here must match
        /// the property each argument is meant for; none is checked, and a null argument is stored
        /// as given and throws NullReferenceException only when invoked.
        /// </summary>
        public ServiceFormInterface(ServiceCmdDelegate closeService, ServiceEnableFwDelegate enableFwServiceMode, ServiceSetValueDelegate setCenterFrequency,
                                    ServiceGetValueUnitDelegate getCenterFrequency, ServiceSetValueDelegate setSpanFrequency, ServiceGetValueUnitDelegate getSpanFrequency,
                                    ServiceSetIntDelegate setCpBandwidth, ServiceCmdDelegate getCpBandwidth, ServiceGetValueDelegate getReferenceLevel,
                                    ServiceGetValueUnitDelegate getReferenceIf2Frequency, ServiceSetValueDelegate setReferenceIf2Frequency, ServiceGetValueUnitDelegate getMk0Value,
                                    ServiceEnableCalibDelegate enableClockFreqCalib, ServiceGetValueDelegate getBBandFreqOffset, ServiceGetValueDelegate getBBandFreqTuning,
                                    ServiceGetValueDelegate getClockFsCorrection, ServiceGetTextDelegate getBBandFreqOffsetUnit, ServiceGetTextDelegate getClockFsCorrectionUnit,
                                    ServiceGetTextDelegate getBBandFreqTuningUnit, ServiceSetTextFlagDelegate writeBBandFreqOffset, ServiceEnableDelegate readBBandFreqOffset,
                                    ServiceEnableCalibDelegate enableBBandLevCalib, ServiceGetValueDelegate getBBandLevOffset, ServiceGetTextDelegate getBBandLevOffsetUnit,
                                    ServiceSetTextDelegate setBBandLevOffset, ServiceSetTextDelegate writeBBandLevOffset, ServiceCmdDelegate readBBandLevOffset,
                                    ServiceEnableDelegate enableIf1Xosc1FreqCalib, ServiceGetValueDelegate getIf1Xosc1FreqOffset, ServiceGetTextDelegate getIf1Xosc1FreqOffsetUnit,
                                    ServiceSetTextFlagDelegate setIf1Xosc1FreqOffset, ServiceSetTextFlagDelegate writeIf1Xosc1FreqOffset, ServiceCmdDelegate readIf1Xosc1FreqOffset,
                                    ServiceEnableDelegate enableIf1Xosc1LevCalib, ServiceGetValueDelegate getIf1Xosc1LevOffset, ServiceGetTextDelegate getIf1Xosc1LevOffsetUnit,
                                    ServiceSetTextDelegate setIf1Xosc1LevOffset, ServiceSetTextDelegate writeIf1Xosc1LevOffset, ServiceCmdDelegate readIf1Xosc1LevOffset,
                                    ServiceEnableDelegate enableIf1Xosc2FreqCalib, ServiceGetValueDelegate getIf1Xosc2FreqOffset, ServiceGetTextDelegate getIf1Xosc2FreqOffsetUnit,
                                    ServiceSetTextFlagDelegate setIf1Xosc2FreqOffset, ServiceSetTextFlagDelegate writeIf1Xosc2FreqOffset, ServiceCmdDelegate readIf1Xosc2FreqOffset,
                                    ServiceEnableDelegate enableIf1Xosc2LevCalib, ServiceGetValueDelegate getIf1Xosc2LevOffset, ServiceGetTextDelegate getIf1Xosc2LevOffsetUnit,
                                    ServiceSetTextDelegate setIf1Xosc2LevOffset, ServiceSetTextDelegate writeIf1Xosc2LevOffset, ServiceCmdDelegate readIf1Xosc2LevOffset,
                                    ServiceEnableDelegate enablePreamplOnLevCalib, ServiceEnableDelegate enablePreamplOffLevCalib, ServiceGetValueDelegate getPreamplOnLevOffset,
                                    ServiceGetTextDelegate getPreamplOnLevOffsetUnit, ServiceSetTextDelegate setPreamplOnLevOffset, ServiceSetTextDelegate writePreamplOnLevOffset,
                                    ServiceCmdDelegate readPreamplOnLevOffset, ServiceEnableDelegate enablePrefilOnLevCalib, ServiceGetValueDelegate getPrefilOnLevOffset,
                                    ServiceGetTextDelegate getPrefilOnLevOffsetUnit, ServiceSetTextDelegate setPrefilOnLevOffset, ServiceSetTextDelegate writePrefilOnLevOffset,
                                    ServiceCmdDelegate readPrefilOnLevOffset, ServiceEnableDelegate enableIf1PllFreqCalib, ServiceGetValueDelegate getIf1PllFreqOffset,
                                    ServiceGetTextDelegate getIf1PllFreqOffsetUnit, ServiceSetTextFlagDelegate setIf1PllFreqOffset, ServiceSetTextFlagDelegate writeIf1PllFreqOffset,
                                    ServiceCmdDelegate readIf1PllFreqOffset, ServiceEnableDelegate enableIf1PllLevCalib, ServiceGetValueDelegate getIf1PllLevOffset,
                                    ServiceGetTextDelegate getIf1PllLevOffsetUnit, ServiceSetTextDelegate setIf1PllLevOffset, ServiceSetTextDelegate writeIf1PllLevOffset,
                                    ServiceCmdDelegate readIf1PllLevOffset, ServiceEnableDelegate enableAttenOnLevCalib, ServiceEnableDelegate enableAttenOffLevCalib,
                                    ServiceGetValueDelegate getAttenOnLevOffset, ServiceGetTextDelegate getAttenOnLevOffsetUnit, ServiceSetTextDelegate setAttenOnLevOffset,
                                    ServiceSetTextDelegate writeAttenOnLevOffset, ServiceCmdDelegate readAttenOnLevOffset, ServiceEnableDelegate enCommandPPM,
                                    ServiceEnableDelegate enPll1Reference, ServiceGetValueUnitDelegate getReferencePll1Frequency, ServiceSetValueDelegate setReferencePll1Frequency,
                                    ServicePllModeDelegate enLO1ModePPM, ServiceGetTextDelegate getStatusPPM, ServiceSendCommandsDelegate sendCommandsPPM,
                                    ServiceCmdDelegate enableStopSweepPPM, ServiceTuningRowDelegate tuningRowChanged, ServiceEnableSweepDelegate enableTuningSweep)
        {
            // Assignments follow the parameter order one to one; adding a callback needs a
            // property, a parameter in the matching position and an assignment here, and every
            // caller of this constructor must be updated.
            CloseService = closeService;
            EnableFwServiceMode = enableFwServiceMode;
            SetCenterFrequency = setCenterFrequency;
            GetCenterFrequency = getCenterFrequency;
            SetSpanFrequency = setSpanFrequency;
            GetSpanFrequency = getSpanFrequency;
            SetCpBandwidth = setCpBandwidth;
            GetCpBandwidth = getCpBandwidth;
            GetReferenceLevel = getReferenceLevel;
            GetReferenceIf2Frequency = getReferenceIf2Frequency;
            SetReferenceIf2Frequency = setReferenceIf2Frequency;
            GetMk0Value = getMk0Value;
            EnableClockFreqCalib = enableClockFreqCalib;
            GetBBandFreqOffset = getBBandFreqOffset;
            GetBBandFreqTuning = getBBandFreqTuning;
            GetClockFsCorrection = getClockFsCorrection;
            GetBBandFreqOffsetUnit = getBBandFreqOffsetUnit;
            GetClockFsCorrectionUnit = getClockFsCorrectionUnit;
            GetBBandFreqTuningUnit = getBBandFreqTuningUnit;
            // No SetBBandFreqOffset is assigned; this group goes straight from unit getters to
            // Write.
            WriteBBandFreqOffset = writeBBandFreqOffset;
            ReadBBandFreqOffset = readBBandFreqOffset;
            EnableBBandLevCalib = enableBBandLevCalib;
            GetBBandLevOffset = getBBandLevOffset;
            GetBBandLevOffsetUnit = getBBandLevOffsetUnit;
            SetBBandLevOffset = setBBandLevOffset;
            WriteBBandLevOffset = writeBBandLevOffset;
            ReadBBandLevOffset = readBBandLevOffset;
            EnableIf1Xosc1FreqCalib = enableIf1Xosc1FreqCalib;
            GetIf1Xosc1FreqOffset = getIf1Xosc1FreqOffset;
            GetIf1Xosc1FreqOffsetUnit = getIf1Xosc1FreqOffsetUnit;
            SetIf1Xosc1FreqOffset = setIf1Xosc1FreqOffset;
            WriteIf1Xosc1FreqOffset = writeIf1Xosc1FreqOffset;
            ReadIf1Xosc1FreqOffset = readIf1Xosc1FreqOffset;
            EnableIf1Xosc1LevCalib = enableIf1Xosc1LevCalib;
            GetIf1Xosc1LevOffset = getIf1Xosc1LevOffset;
            GetIf1Xosc1LevOffsetUnit = getIf1Xosc1LevOffsetUnit;
            SetIf1Xosc1LevOffset = setIf1Xosc1LevOffset;
            WriteIf1Xosc1LevOffset = writeIf1Xosc1LevOffset;
            ReadIf1Xosc1LevOffset = readIf1Xosc1LevOffset;
            EnableIf1Xosc2FreqCalib = enableIf1Xosc2FreqCalib;
            GetIf1Xosc2FreqOffset = getIf1Xosc2FreqOffset;
            GetIf1Xosc2FreqOffsetUnit = getIf1Xosc2FreqOffsetUnit;
            SetIf1Xosc2FreqOffset = setIf1Xosc2FreqOffset;
            WriteIf1Xosc2FreqOffset = writeIf1Xosc2FreqOffset;
            ReadIf1Xosc2FreqOffset = readIf1Xosc2FreqOffset;
            EnableIf1Xosc2LevCalib = enableIf1Xosc2LevCalib;
            GetIf1Xosc2LevOffset = getIf1Xosc2LevOffset;
            GetIf1Xosc2LevOffsetUnit = getIf1Xosc2LevOffsetUnit;
            SetIf1Xosc2LevOffset = setIf1Xosc2LevOffset;
            WriteIf1Xosc2LevOffset = writeIf1Xosc2LevOffset;
            ReadIf1Xosc2LevOffset = readIf1Xosc2LevOffset;
            // Both preamplifier enable callbacks are assigned before the on-state getters,
            // matching the parameter order.
            EnablePreamplOnLevCalib = enablePreamplOnLevCalib;
            EnablePreamplOffLevCalib = enablePreamplOffLevCalib;
            GetPreamplOnLevOffset = getPreamplOnLevOffset;
            GetPreamplOnLevOffsetUnit = getPreamplOnLevOffsetUnit;
            SetPreamplOnLevOffset = setPreamplOnLevOffset;
            WritePreamplOnLevOffset = writePreamplOnLevOffset;
            ReadPreamplOnLevOffset = readPreamplOnLevOffset;
            EnablePrefilOnLevCalib = enablePrefilOnLevCalib;
            GetPrefilOnLevOffset = getPrefilOnLevOffset;
            GetPrefilOnLevOffsetUnit = getPrefilOnLevOffsetUnit;
            SetPrefilOnLevOffset = setPrefilOnLevOffset;
            WritePrefilOnLevOffset = writePrefilOnLevOffset;
            ReadPrefilOnLevOffset = readPrefilOnLevOffset;
            EnableIf1PllFreqCalib = enableIf1PllFreqCalib;
            GetIf1PllFreqOffset = getIf1PllFreqOffset;
            GetIf1PllFreqOffsetUnit = getIf1PllFreqOffsetUnit;
            SetIf1PllFreqOffset = setIf1PllFreqOffset;
            WriteIf1PllFreqOffset = writeIf1PllFreqOffset;
            ReadIf1PllFreqOffset = readIf1PllFreqOffset;
            EnableIf1PllLevCalib = enableIf1PllLevCalib;
            GetIf1PllLevOffset = getIf1PllLevOffset;
            GetIf1PllLevOffsetUnit = getIf1PllLevOffsetUnit;
            SetIf1PllLevOffset = setIf1PllLevOffset;
            WriteIf1PllLevOffset = writeIf1PllLevOffset;
            ReadIf1PllLevOffset = readIf1PllLevOffset;
            EnableAttenOnLevCalib = enableAttenOnLevCalib;
            EnableAttenOffLevCalib = enableAttenOffLevCalib;
            GetAttenOnLevOffset = getAttenOnLevOffset;
            GetAttenOnLevOffsetUnit = getAttenOnLevOffsetUnit;
            SetAttenOnLevOffset = setAttenOnLevOffset;
            WriteAttenOnLevOffset = writeAttenOnLevOffset;
            ReadAttenOnLevOffset = readAttenOnLevOffset;
            // From here the PPM, PLL1 and tuning callbacks are assigned in the same order as their
            // parameters.
            EnCommandPPM = enCommandPPM;
            EnPll1Reference = enPll1Reference;
            GetReferencePll1Frequency = getReferencePll1Frequency;
            SetReferencePll1Frequency = setReferencePll1Frequency;
            EnLO1ModePPM = enLO1ModePPM;
            GetStatusPPM = getStatusPPM;
            SendCommandsPPM = sendCommandsPPM;
            EnableStopSweepPPM = enableStopSweepPPM;
            TuningRowChanged = tuningRowChanged;
            // Last assignment; the object is complete only after the constructor returns, with all
            // 93 properties set.
            EnableTuningSweep = enableTuningSweep;
        }
    }
}
