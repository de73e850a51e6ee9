using System;
using System.Management;

namespace Windows32 {
	/// <summary>
	/// This class wraps information about the processor of the system.
	/// All data fields are static, and thus available directly from the class.  Depending
	/// on the frequency of your queries, you may want to call ProcessorInfo.Reset() before
	/// accessing any particular value.
	/// </summary>
	public sealed class ProcessorInfo {
		#region Private Member Data
		/// <summary>
		/// Keys are the Win32_Processor property names exactly as WMI returns them; Hashtable's
		/// default comparer is case-sensitive, so getter keys must match that case. A key that is
		/// absent or holds null makes Convert return 0, false, an empty string or
		/// DateTime.MinValue, so every property reads as a default until Reset has run. A read that
		/// overlaps a Reset may see an empty or half-filled table.
		/// </summary>
		private static System.Collections.Hashtable myValues = new System.Collections.Hashtable();
		#endregion

		#region Public Properties
		/// <summary>For a 32-bit processor, 32 is returned. For a 64-bit processor, 64 is returned.</summary>
		public static UInt16 AddressWidth {
			get { return Convert.ToUInt16(myValues["AddressWidth"]); }
		}

		/// <summary>Architecture of the processor</summary>
		/// <remarks>
		/// 0 Intel x86 processors
		/// 1 MIPS processors
		/// 2 Alpha processors
		/// 3 PowerPC processors
		/// 6 Intel Itanium-based systems
		/// 9 x64
		/// </remarks>
		public static UInt16 Architecture {
			// 0 means Intel x86 but is also what a missing or unrefreshed reading yields, so 0
			// alone cannot tell the two apart.
			get { return Convert.ToUInt16(myValues["Architecture"]); }
		}

		/// <summary>Availability and status of the device.</summary>
		/// <remarks>
		/// 1 Other
		/// 2 Unknown
		/// 3 Running or Full Power
		/// 4 Warning
		/// 5 In Test
		/// 6 Not Applicable
		/// 7 Power Off
		/// 8 Off Line
		/// 9 Off Duty
		/// 10 Degraded
		/// 11 Not Installed
		/// 12 Install Error
		/// 13 Power Save - Unknown. The device is known to be in a power save mode, but its exact status is unknown.
		/// 14 Power Save - Low Power Mode. The device is in a power save state but still functioning. 
		/// 15 Power Save - Standby. The device is not functioning, but can be brought to full power quickly.
		/// 16 Power Cycle
		/// 17 Power Save - Warning. The device is in a warning state, though also in a power save mode.
		/// </remarks>
		public static UInt16 Availability {
			// 0 is not among the listed codes, so it marks a missing reading.
			get { return Convert.ToUInt16(myValues["Availability"]); }
		}

		/// <summary>Short description of the object</summary>
		public static string Caption {
			// Like every string property here, this returns an empty string, never null, when the
			// value is absent.
			get { return Convert.ToString(myValues["Caption"]); }
		}

		/// <summary>Windows Configuration Manager error code.</summary>
		/// <remarks>
		/// 0	This device is working properly.	
		/// 1	This device is not configured correctly.	
		/// 2	Windows cannot load the driver for this device.	
		/// 3	The driver for this device might be corrupted, or the system may be low on memory or other resources.	
		/// 4	The driver for this device is is use.	
		/// 5	Your System access Bios partially incorrectly.	
		/// 6	Boot Manager stops.	
		/// 7	BIOS not correctly. Boot Manager has stoped during start-up.	
		/// 8	ScsiScan Failure	
		/// 9	Your computer has a wrong bios or bios isn't identifies as support for this hardware.	
		/// 10	The Device cannot start.	
		/// 11	The device failed.	
		/// 12	The device cannot find enough free resources that it can use.	
		/// 13	Windows cannot verify the device's resources.	
		/// 14	The Device cannot work properly until you restart your computer.	
		/// 15	The device is not working properly because there is probably a re-enumeration problem.	
		/// 16	Windows cannot identify all of the resources that the device uses.	
		/// 17	The device is asking for an unknown resource type.	
		/// 18	Reinstall the drivers for hardware.	
		/// 19	Failure using the VxD loader	
		/// 20	Your registry might be corrupted.	
		/// 21	SYSTEM hive too large	
		/// 22	Service with STOP START_PENDING.	
		/// 24	Device does not exist.	
		/// 25	Service with STOP SERVICE_PAUSED.	
		/// 28	The drivers for this device are not installed.	
		/// 29	This device is disabled.	
		/// 30	Can not share IRQ.	
		/// 31	This device is not working properly.	
		/// 32	An upper-level DriverServiceName (driver) for this device is not installed.	
		/// 33	Windows is transitioning this device between power states.	
		/// 34	This device's resources cannot be determined.	
		/// 35	This computer's resource table is missing or incorrect.	
		/// 36	The resources specified in this device's conflict with another device.
		/// 37	Windows cannot initialize the device driver for this hardware.	
		/// 38	Windows cannot load a device driver for an earlier instance of this device.	
		/// 39	The registry for this hardware is corrupt.	
		/// 40	The registry information for this device is incorrect	
		/// 41	Windows succesfully loaded the device driver, but cannot find the device.	
		/// 42	Device already running.	
		/// 43	The device driver reported a problem.	
		/// 44	The application has shut down this device.	
		/// 45	This device is not connected.	
		/// 46	Windows cannot gain access to device.	
		/// 47	Removal pending	
		/// 48	The driver for this device has been blocked from starting.	
		/// 49	The system hive exceeds size limit.	
		/// 50	Setup cannot uniquely identify the device.	
		/// 51	The device is waiting for another device to start.	
		/// 52	The drivers for this device are not digitally signed.	
		/// 53	Reserved by operating system.	
		/// 54	This device has failed and is undergoing a reset.	
		/// 55	This device has failed and could not be reset.	
		/// 56	There was a failure getting the log configuration for this device.	
		/// 57	There was a failure applying a log configuration to this device.	
		/// 58	A default driver for this device was installed, but a better driver is not installed.
		/// </remarks>
		public static uint ConfigManagerErrorCode {
			// 0 means "working properly" and is also the result when no reading exists, so check
			// that Reset has run before trusting it.
			get { return Convert.ToUInt32(myValues["ConfigManagerErrorCode"]); }
		}
		/// <summary>Windows Configuration Manager user defined configuration.</summary>
		public static bool ConfigManagerUserConfig {
			// false is also the result when no reading exists.
			get { return Convert.ToBoolean(myValues["ConfigManagerUserConfig"]); }
		}
		/// <summary>For the processor core, this is the current operating status.</summary>
		/// <remarks>
		/// For the processor core, this is the current operating status. The status values are: 
		/// 0 - Unknown
		/// 1 - CPU Enabled
		/// 2 - CPU Disabled by User via BIOS Setup
		/// 3 - CPU Disabled By BIOS (POST Error)
		/// 4 - CPU Is Idle
		/// 7 - Other
		/// </remarks>
		public static UInt16 CpuStatus {
			// 0 (Unknown) is also what a missing reading yields.
			get { return Convert.ToUInt16(myValues["CpuStatus"]); }
		}

		/// <summary>Name of the first concrete class that appears in the inheritance chain used in the creation of an instance. When used with the other key properties of the class, the property allows all instances of this class and its subclasses to be uniquely identified.</summary>
		public static string CreationClassName {
			get { return Convert.ToString(myValues["CreationClassName"]); }
		}

		/// <summary>Current speed of the processor, in MHz.</summary>
		public static UInt32 CurrentClockSpeed {
			// Captured at the last Reset. A processor that changes speed afterwards is not
			// reflected until the next refresh.
			get { return Convert.ToUInt16(myValues["CurrentClockSpeed"]); }
		}

		/// <summary>Voltage of the processor.</summary>
		/// <remarks>
		/// If bit 7 is set to 0 then the processor is not capable of switching between different supported voltages. 
		/// Bits 0-6 are 7 bit flags representing the particular supported voltages. Bits 0-3 of this field are defined in the SMBIOS 2.0 specification as follows 
		/// Bit 0 reserved and must be set to 0 
		/// Bit 1 = 5.0V 
		/// Bit 2 = 3.3V 
		/// Bit 3 = 2.9V 
		/// Bits 4-6 reserved, must be 0 
		/// If bit 7 is 1 then bits 0-6 of the field contain bits representing the current voltage ((value / 10) volts).
		/// </remarks>
		public static UInt16 CurrentVoltage {
			// With bit 7 set, the low seven bits give tenths of a volt: 0x8C has low bits 0x0C =
			// 12, which is 1.2 V. With bit 7 clear, the low bits are flags, not a voltage.
			get { return Convert.ToUInt16(myValues["CurrentVoltage"]); }
		}

		/// <summary>Data width, in bits, of the processor. A data width of 32 bits means that the processor can receive 32 bits of data at a time.</summary>
		public static UInt16 DataWidth {
			get { return Convert.ToUInt16(myValues["DataWidth"]); }
		}

		/// <summary>Short description of the object.</summary>
		/// <note>
		/// Note: In preceding releases of Windows, this property contained error word data if the processor is found to be faulty. If the processor is found to be faulty, the error is reported using the StatusInfo property in Windows XP/2000 and Windows Server 2003. To determine whether a processor is faulty, look for a faulty state in the StatusInfo property. More specific fault information is provided by the LastErrorCode and ErrorDescription properties.
		/// </note>
		public static string Description {
			get { return Convert.ToString(myValues["Description"]); }
		}

		/// <summary>Unique identifier of the processor on the system.</summary>
		public static string DeviceID {
			// Identifies which processor the cached values came from, since only the first
			// instance is read.
			get { return Convert.ToString(myValues["DeviceID"]); }
		}

		/// <summary>If True, the error reported in LastErrorCode is now cleared.</summary>
		public static bool ErrorCleared {
			// false is also the result when no reading exists, so it does not prove an error is
			// still pending.
			get { return Convert.ToBoolean(myValues["ErrorCleared"]); }
		}

		/// <summary>More information about the error recorded in LastErrorCode, and information about any corrective actions that may be taken.</summary>
		public static string ErrorDescription {
			get { return Convert.ToString(myValues["ErrorDescription"]); }
		}

		/// <summary>Speed of the external clock that the processor uses, in MHz.</summary>
		public static UInt32 ExtClock {
			get { return Convert.ToUInt16(myValues["ExtClock"]); }
		}

		/// <summary>Family to which the processor belongs.</summary>
		/// <remarks>
		/// 1 Other
		/// 2 Unknown
		/// 0x0001 8086
		/// 0x0002 80286
		/// 0x0003 Intel386 processor
		/// 0x0004 Intel486 processor
		/// 0x0005 8087
		/// 0x0006 80287
		/// 0x0007 80387
		/// 0x0008 80487
		/// 0x000F Pentium brand
		/// 0x0010 Pentium Pro processor
		/// 0x0011 Pentium II processor
		/// 0X0012 Pentium processor with MMX technology
		/// 0x0013 Celeron processor
		/// 0x0014 Pentium II Xeon processor
		/// 0x0015 Pentium III processor
		/// 0x0016 M1 Family
		/// 0x0017 M2 Family
		/// 0x0018 Intel Celeron M processor
		/// 0x0019 Intel Pentium 4 HT processor
		/// 0x001E K5 Family
		/// 0x001F K6 Family
		/// 0x0020 K6-2
		/// 0x0021 K6-3
		/// 0x0022 AMD Athlon Processor Family
		/// 0x0023 AMD Duron Processor
		/// 0x0024 AMD2900 Family
		/// 0x0025 K6-3 + Processor
		/// 0x0026 Intel Core Duo processor
		/// 0x0027 Intel Core Duo mobile processor
		/// 0x0028 Intel Core Solo mobile processor
		/// 0x0030 Alpha Family
		/// 0x0031 Alpha 21064
		/// 0x0032 Alpha 21066
		/// 0x0033 Alpha 21164
		/// 0x0034 Alpha 21164PC
		/// 0x0035 Alpha 21164a
		/// 0x0036 Alpha 21264
		/// 0x0037 Alpha 21364
		/// 0x0040 MIPS Family
		/// 0x0041 MIPS R4000
		/// 0x0042 MIPS R4200
		/// 0x0043 MIPS R4400
		/// 0x0044 MIPS R4600
		/// 0x0045 MIPS R10000
		/// 0x0050 SPARC Family
		/// 0x0051 SuperSPARC
		/// 0x0052 microSPARC II
		/// 0x0053 microSPARC IIep
		/// 0x0054 UltraSPARC
		/// 0x0055 UltraSPARC II
		/// 0x0056 UltraSPARC IIi
		/// 0x0057 UltraSPARC III
		/// 0x0058 UltraSPARC IIIi
		/// 0x0060 68040
		/// 0x0070 68xxx Family
		/// 0x0071 68000
		/// 0x0072 68010
		/// 0x0073 68020
		/// 0x0074 68030
		/// 0x0080 Hobbit Famiy
		/// 0x00B0 Crusoe TM5000 Family
		/// 0x00B1 Crusoe TM5800 Family
		/// 0x00B2 Crusoe TM3000 Family
		/// 0x00B3 Efficeon TM8000 Family
		/// 0x00C0 Weitek
		/// 0x00CE Itanium processor
		/// 0x00D2 Athlon 64 Family
		/// 0x00D3 Opteron Family
		/// 0x00D4 Sempron Family
		/// 0x0100 PowerPC Family
		/// 0x0101 PowerPC 601
		/// 0x0102 PowerPC 603
		/// 0x0103 PowerPC 603+
		/// 0x0104 PowerPC 604
		/// 0x0120 StrongARM
		/// 0x0200 TMS320 DSP Family
		/// 0x0202 TI MSP430
		/// 0x0250 DSP Family
		/// 0x0251 DSP 56000
		/// 0x0252 DSP 56300
		/// 0x0253 DSP 56100
		/// 0x0259 DSP 56800
		/// 0x0260 DSP 16-bit
		/// 0xFFFF	Reserved for future use.	
		/// </remarks>
		public static UInt16 Family {
			// 0 is not among the listed families, so it marks a missing reading.
			get { return Convert.ToUInt16(myValues["Family"]); }
		}

		/// <summary>Date and time that the component was installed. This property does not need a value to indicate that the component is installed.</summary>
		public static DateTime InstallDate {
			// When WMI supplies no value, Convert.ToDateTime(null) yields DateTime.MinValue rather
			// than throwing.
			get { return Convert.ToDateTime(myValues["InstallDate"]); }
		}

		/// <summary>L2 Cache Size of the processor.</summary>
		public static UInt32 L2CacheSize {
			// 0 when no reading exists.
			get { return Convert.ToUInt32(myValues["L2CacheSize"]); }
		}

		/// <summary>Speed of the level 2 (L2) processor cache. If the L2 cache is clocked at the primary processor's clock speed, the value is returned. If the L2 cache speed does not tie to the primary processor's clock, an estimate is made.</summary>
		public static UInt32 L2CacheSpeed {
			get { return Convert.ToUInt32(myValues["L2CacheSpeed"]); }
		}

		/// <summary>Error code reported by the processor device.</summary>
		public static UInt32 LastErrorCode {
			get { return Convert.ToUInt32(myValues["LastErrorCode"]); }
		}
		
		/// <summary>Level of the processor.</summary>
		/// <remarks>
		/// 1 Other
		/// 2 Unknown
		/// 3 64-bit capable
		/// </remarks>
		public static UInt16 Level {
			// 0 is not a listed level and marks a missing reading.
			get { return Convert.ToUInt16(myValues["Level"]); }
		}

		/// <summary>Percentage of time that the processor is executing a non-idle thread. This property is duplicated for each logical processor on the system.</summary>
		public static UInt16 LoadPercentage {
			// Fixed at the moment of the last Reset. It does not track load between refreshes.
			get { return Convert.ToUInt16(myValues["LoadPercentage"]); }
		}

		/// <summary>Name of the manufacturer of the processor.</summary>
		public static string Manufacturer {
			get { return Convert.ToString(myValues["Manufacturer"]); }
		}

		/// <summary>Maximum speed of the processor, in MHz.</summary>
		public static UInt32 MaxClockSpeed {
			get { return Convert.ToUInt16(myValues["MaxClockSpeed"]); }
		}

		/// <summary>Label by which the object is known. When subclassed, the property can be overridden to be a key property.</summary>
		public static string Name {
			get { return Convert.ToString(myValues["Name"]); }
		}

		/// <summary>Processor information that is not contained in the SMBIOS Type 4 structure. For information about the format of this information, see Appendix A of the DMTF Common Information Model (CIM) System document. This information may be defined by the SMBIOS object for future processor families that are not included in this structure. For unknown processor families, this property may be NULL. This property is only available in Windows XP/2000 and Windows Server 2003.</summary>
		public static string OtherFamilyDescription {
			// A NULL from WMI becomes an empty string here.
			get { return Convert.ToString(myValues["OtherFamilyDescription"]); }
		}

		/// <summary>Windows Plug and Play device identifier of the logical device.</summary>
		public static string PNPDeviceID {
			get { return Convert.ToString(myValues["PNPDeviceID"]); }
		}
		
		/// <summary>If True, the device can be power-managed (can be put into suspend mode, and so on). The property does not indicate that power management features are currently enabled, only that the logical device is capable of power management.</summary>
		public static bool PowerManagementSupported {
			get { return Convert.ToBoolean(myValues["PowerManagementSupported"]); }
		}

		/// <summary>Processor information that describes the processor features. For an x86 class CPU, the field format depends on the processor support of the CPUID instruction. If the instruction is supported, the property contains 2 DWORD formatted values. The first is an offset of 08h-0Bh, which is the EAX value that a CPUID instruction returns with input EAX set to 1. The second is an offset of 0Ch-0Fh, which is the EDX value that the instruction returns. Only fields defined by the corresponding CPU specification are guaranteed to be valid. For example, for an Intel Pentium MMX?processor, this property may be BFEBFBFF00000F45 (for example, DWORD offset 08h is 000006F2, and DWORD offset 0Ch is BFEBFBFF). If the instruction is not supported, the property is the empty string.</summary>
		/// <remarks>Note: This property is inherited from CIM_Processor, but is not valid for Win32_Processor.</remarks>
		public static string ProcessorId {
			// An empty string results both when the instruction is unsupported and when no reading
			// exists.
			get { return Convert.ToString(myValues["ProcessorId"]); }
		}

		/// <summary>Primary function of the processor.</summary>
		/// <remarks>
		/// 1 Other
		/// 2 Unknown
		/// 3 Central Processor
		/// 4 Math Processor
		/// 5 DSP Processor
		/// 6 Video Processor
		/// </remarks>
		public static UInt16 ProcessorType {
			// 0 is not a listed type and marks a missing reading.
			get { return Convert.ToUInt16(myValues["ProcessorType"]); }
		}

		/// <summary>Revision level of the processor in the processor family. For an x86 class CPU, the field format depends on processor support of the CPUID instruction. If the instruction is supported, the property is a DWORD with bits 8 - 15 equal to the model number of the processor and bits 0 - 7 equal to the stepping or the processor. If the instruction is not supported, the property is an empty string.</summary>
		public static UInt16 Revision {
			// The model sits in bits 8–15 and the stepping in bits 0–7: 0x0F02 >> 8 gives model
			// 15, and 0x0F02 & 0xFF gives stepping 2.
			get { return Convert.ToUInt16(myValues["Revision"]); }
		}

		/// <summary>Role of the processor.</summary>
		/// <remarks>
		/// MP core	
		/// MP primary	
		/// MP secondary	
		/// MP technology not enabled (the processor package is populated with more than one processor, but only one is enabled)
		/// </remarks>
		public static string Role {
			get { return Convert.ToString(myValues["Role"]); }
		}

		/// <summary>Type of processor socket (for example, ZIF Socket).</summary>
		public static string SocketDesignation {
			get { return Convert.ToString(myValues["SocketDesignation"]); }
		}
		/// <summary>Current status of the object. Various operational and nonoperational statuses can be defined. Operational statuses are "OK," "Degraded," and "Pred Fail" (an element, such as a SMART-enabled hard disk drive, may be functioning properly but predicting a failure in the near future). Nonoperational statuses include "Error," "Starting," "Stopping," and "Service." The latter, "Service," could apply during mirror-resilvering of a disk, reload of a user permissions list, or other administrative work. Not all such work is online, yet the managed element is neither "OK" nor in one of the other states.</summary>
		/// <remarks>
		/// "OK" 
		/// "Error"
		/// "Degraded"
		/// "Unknown"
		/// "Pred Fail" An element, such as a Smart-enabled hard disk drive, may be functioning properly but predicting a failure in the near future.
		/// "Starting" The device is in the process of starting.
		/// "Stopping" The device is in the process of stopping.
		/// "Service" The device is in service mode.
		/// "Stressed" The device is starting to degrade.
		/// "NonRecover" The device is NOT able to recover even after it is warned that it is starting to degrade.
		/// "No Contact" The monitoring system has knowledge of this component, but has never been able to establish communication with it.
		/// "Lost Comm" The monitoring system has knowledge of this component, and has previously been able to communicate with it. However, the component is not reachable at this time.
		/// </remarks>
		public static string Status {
			// Empty when no reading exists, which is not one of the listed status strings.
			get { return Convert.ToString(myValues["Status"]); }
		}
		/// <summary>State of the logical device. If this property does not apply to the logical device, the value 5 (Not Applicable) should be used.</summary>
		/// <remarks>
		/// 1 Other 
		/// 2 Unknown 
		/// 3 Enabled 
		/// 4 Disabled 
		/// 5 Not Applicable 
		/// </remarks>
		public static UInt16 StatusInfo {
			// 0 is not a listed state and marks a missing reading.
			get { return Convert.ToUInt16(myValues["StatusInfo"]); }
		}

		/// <summary>Stepping of the processor.</summary>
		public static string Stepping {
			get { return Convert.ToString(myValues["Stepping"]); }
		}

		/// <summary>Creation class name of the scoping system.</summary>
		public static string SystemCreationClassName {
			get { return Convert.ToString(myValues["SystemCreationClassName"]); }
		}

		/// <summary>Name of the scoping system.</summary>
		public static string SystemName {
			// Names the machine the values were read from, which is always the local one.
			get { return Convert.ToString(myValues["SystemName"]); }
		}

		/// <summary>Unique processor identifier string.</summary>
		public static string UniqueId {
			get { return Convert.ToString(myValues["UniqueId"]); }
		}

		/// <summary>Method for enabling the processor to be changed for this family of processors.</summary>
		/// <remarks>
		/// 1 Other
		/// 2 Unknown
		/// 3 Daughter Board
		/// 4 ZIF Socket
		/// 5 Replacement/Piggy Back
		/// 6 None
		/// 7 LIF Socket
		/// 8 Slot 1
		/// 9 Slot 2
		/// 10 370 Pin Socket
		/// 11 Slot A
		/// 12 Slot M
		/// 13 Socket 423
		/// 14 Socket A (Socket 462)
		/// 15 Socket 478
		/// 16 Socket 754
		/// 17 Socket 940
		/// 18 Socket 939
		/// 19 Socket mPGA604
		/// 20 Socket LGA771
		/// 21 Socket LGA775
		/// 22 Socket S1
		/// 23 Socket AM2
		/// 24 Socket F (1207)
		/// 25 Socket LGA1366
		/// </remarks>
		public static UInt16 UpgradeMethod {
			// 0 is not a listed method and marks a missing reading.
			get { return Convert.ToUInt16(myValues["UpgradeMethod"]); }
		}

		/// <summary>For a processor, this property contains processor revision information. For Intel x86-class processors, the frequency is returned as a value and a scale factor. The return value is generally XX or YY, where XX is the model number and YY is the Stepping. If the processor revision is not known, the property is NULL.</summary>
		public static string Version {
			// A NULL revision from WMI becomes an empty string, not null.
			get { return Convert.ToString(myValues["Version"]); }
		}

		/// <summary>Voltage capabilities of the processor.</summary>
		/// <remarks>
		/// If bit 7 is set to 0 then the processor is not capable of switching between different supported voltages. Bits 0-6 are 7 bit flags representing the particular supported voltages. Bits 0-3 of this field are defined in the SMBIOS 2.0 specification as follows 
		/// Bit 0 reserved and must be set to 0 
		/// Bit 1 = 5.0V 
		/// Bit 2 = 3.3V 
		/// Bit 3 = 2.9V 
		/// Bits 4-6 reserved, must be 0	
		/// If bit 7 is 1 then bits 0-6 of the field contain bits representing the current voltage ((value / 10) volts).	Example: 80000002h = 5 V 
		/// 80000004h = 3.3 V 
		/// 8000000Eh = 2.9 V 
		/// 80000087h = 5.1 V 
		/// 8000005Ch = 4.6 V 
		/// 8000005Eh = 4.7 V
		/// </remarks>
		public static UInt32 VoltageCaps {
			get { return Convert.ToUInt32(myValues["VoltageCaps"]); }
		}
		#endregion

		/// <summary>
		/// Refresh all data available from this object.
		/// </summary>
		/// <remarks>
		/// The class does not refresh its data automatically.  Depending
		/// on the frequency of your queries, you may want to call this method
		/// before querying any values.
		/// </remarks>
		public static void Reset() {
			// Cleared first so a property missing from the new reading falls back to its default
			// instead of keeping the value from the previous refresh. If the query throws after
			// this point, the table is left empty or partly filled.
			myValues.Clear();
			// Both using blocks dispose the WMI class and the instance collection, even when
			// enumeration throws. The class is resolved in the default WMI scope of the local
			// machine.
			using (ManagementClass wmiClass = new ManagementClass("Win32_Processor")) {
				using (ManagementObjectCollection wmiCollection = wmiClass.GetInstances()) {
					// Only the first instance WMI enumerates is recorded. The break skips the
					// rest, so on a machine with several processors every property describes that
					// one processor alone.
					foreach (ManagementObject wmiObject in wmiCollection) {
						// The indexer assignment overwrites any existing key, so a repeated
						// property name replaces the earlier value instead of throwing as Add
						// would.
						foreach (PropertyData myData in wmiObject.Properties)
							myValues[myData.Name] = myData.Value;
						break;
					}
				}
			}			
		}
				
		/// <summary>
		/// This class is not creatable, thus is a static class.
		/// </summary>
		/// <remarks>
		/// This class is completely static, so it should not be instantiated.
		/// It has a private constructor, which prevents the compiler
		/// from creating a default constructor, which would be public.
		/// </remarks>
		private ProcessorInfo() { }

	}
}
