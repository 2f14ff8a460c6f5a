/*
 * Fixed byte positions and lengths for locating fields in a saved module configuration image, plus
 * byte indices for the coded options in three tables. The header fields (vehicle ID, module ID,
 * save time) sit at absolute file offsets. Two data blocks follow back to back, and a four-byte
 * checksum sits straight after the second block. A second set of block and checksum offsets, each
 * three bytes lower, covers files without a leading byte-order mark. The T1_, T2_ and T3_ groups
 * give each option's byte index within its table, and several names often share one index.
 */
namespace MPS3Studio.Definitions;

/// <summary>
/// Every member is a compile-time constant, so its value is copied into the code that uses it;
/// after changing a value here, everything that refers to it must be rebuilt.
/// </summary>
internal static class KonOffsets
{
    /// <summary>
    /// The 17-byte vehicle ID spans 0x05 to 0x15 inclusive: 0x05 + 17 = 0x16, the first byte after
    /// it.
    /// </summary>
    internal const int VIN_OFFSET = 0x05;
    internal const int VIN_LENGTH = 17;
    /// <summary>
    /// The module ID covers 0xA5 to 0xAC, since 0xA5 + 8 = 0xAD.
    /// </summary>
    internal const int ECU_ID_OFFSET = 0xA5;
    internal const int ECU_ID_LENGTH = 8;
    /// <summary>
    /// The checksum starts exactly where the second full block ends: 0x2CB + 0x200 (512) = 0x4CB. A
    /// file with this layout must therefore be at least 0x4CB + 4 = 1231 bytes long to hold it.
    /// </summary>
    internal const int CRC_OFFSET = 0x4CB;
    /// <summary>
    /// Four bytes, so the checksum field holds a 32-bit value.
    /// </summary>
    internal const int CRC_LENGTH = 4;
    /// <summary>
    /// The save time covers 0x53 to 0x5E (0x53 + 12 = 0x5F), which places it between the vehicle ID
    /// and the module ID.
    /// </summary>
    internal const int SAVE_TIME_OFFSET = 0x53;
    internal const int SAVE_TIME_LENGTH = 12;
    /// <summary>
    /// Block 1 starts at 0xCB = 203. Its 180-byte BLOCK_LENGTH span ends before 383, well short of
    /// block 2.
    /// </summary>
    internal const int BLOCK1_OFFSET = 0xCB;
    /// <summary>
    /// The two block starts differ by 0x2CB − 0xCB = 0x200 = 512, which equals FULL_BLOCK_LENGTH,
    /// so block 2 begins right after the full extent of block 1.
    /// </summary>
    internal const int BLOCK2_OFFSET = 0x2CB;
    /// <summary>
    /// This is only the leading part of each block: 512 − 180 = 332 bytes of every full block have
    /// no named position in this class.
    /// </summary>
    internal const int BLOCK_LENGTH = 180;
    /// <summary>
    /// FULL_BLOCK_LENGTH is the spacing used for both layouts: block 1 to block 2 and block 2 to
    /// the checksum are each 512 bytes apart.
    /// </summary>
    internal const int FULL_BLOCK_LENGTH = 512;
    /// <summary>
    /// Each _NO_BOM offset is its counterpart minus 3 (0xCB − 3 = 0xC8, 0x2CB − 3 = 0x2C8, 0x4CB −
    /// 3 = 0x4C8). The 512-byte spacing is therefore the same in both layouts. Using the wrong set
    /// shifts every block and checksum access by three bytes.
    /// </summary>
    internal const int BLOCK1_OFFSET_NO_BOM = 0xC8;
    internal const int BLOCK2_OFFSET_NO_BOM = 0x2C8;
    /// <summary>
    /// Without the mark, a file needs at least 0x4C8 + 4 = 1228 bytes to include the checksum.
    /// </summary>
    internal const int CRC_OFFSET_NO_BOM = 0x4C8;

    /// <summary>
    /// The T1 indices run from 0 to 87, all below BLOCK_LENGTH (180). Names that share an index
    /// address the same byte: index 0 carries three names and index 4 carries seven. A whole-byte
    /// write under one name therefore changes what the others read.
    /// </summary>
    internal const int T1_DISP_OPENING_BYTE = 0;
    internal const int T1_SAWC_BYTE = 0;
    internal const int T1_LANGUAGE_MODE_BYTE = 0;
    /// <summary>
    /// Index 1 is shared by three names: compressor, temperature type and average speed.
    /// </summary>
    internal const int T1_COMPRESSOR_BYTE = 1;
    internal const int T1_TEMP_TYPE_BYTE = 1;
    internal const int T1_AVG_SPEED_BYTE = 1;
    /// <summary>
    /// No T1 name maps to index 2. The same is true of 8, 23, 64, 65, 70, 76 and 83 further down.
    /// </summary>
    internal const int T1_VEH_LANG_STATUS_BYTE = 3;
    internal const int T1_FUEL_SCALE_BYTE = 3;
    internal const int T1_SBR_BYTE = 4;
    internal const int T1_COOLANT_THRESH_BYTE = 4;
    internal const int T1_FRONT_WARN_BYTE = 4;
    internal const int T1_DTE_BYTE = 4;
    internal const int T1_AVG_FUEL_CONS_BYTE = 4;
    internal const int T1_INST_FUEL_CONS_BYTE = 4;
    internal const int T1_TRIP_AUTORESET_IGOFF_BYTE = 4;
    internal const int T1_LOCAL_LANG_STATUS_BYTE = 5;
    internal const int T1_SBR_CTRL_TYPE_BYTE = 5;
    internal const int T1_SBR_DRV_PSG_IND_BYTE = 6;
    internal const int T1_REVERSE_ALARM_BYTE = 6;
    internal const int T1_KEY_REMINDER_BYTE = 6;
    internal const int T1_TRANSFER_CTRL_DISPLAY_BYTE = 6;
    internal const int T1_GCC_SPEED_ALARM_BYTE = 6;
    internal const int T1_RENT_A_CAR_MODE_BYTE = 7;
    internal const int T1_SERVICE_REMINDER_SCHEDULE_BYTE = 7;
    internal const int T1_LAUNCH_GEAR_BLOCK_ALARM_PRESENT_BYTE = 7;
    /// <summary>
    /// Index 9 is shared by four module-presence names (TCM, EPS, AWD_AWC, SAS), and indices 10 and
    /// 11 each carry three.
    /// </summary>
    internal const int T1_TCM_BYTE = 9;
    internal const int T1_EPS_BYTE = 9;
    internal const int T1_AWD_AWC_BYTE = 9;
    internal const int T1_SAS_BYTE = 9;
    internal const int T1_EPB_BYTE = 10;
    internal const int T1_ASG_BYTE = 10;
    internal const int T1_CORNER_SENSOR_CTRL_UNIT_BYTE = 10;
    internal const int T1_EV_BYTE = 11;
    internal const int T1_RCTA_BSW_BYTE = 11;
    internal const int T1_ETG_BYTE = 11;
    internal const int T1_AC_BYTE = 12;
    internal const int T1_OCM_BYTE = 13;
    internal const int T1_ORC_BYTE = 13;
    /// <summary>
    /// Index 14 carries six names, the most on one byte among the module-presence entries.
    /// </summary>
    internal const int T1_GATEWAY_BYTE = 14;
    internal const int T1_REMOTE_ECU_BYTE = 14;
    internal const int T1_WCM_BYTE = 14;
    internal const int T1_AUTOMATIC_HIGH_BEAM_BYTE = 14;
    internal const int T1_FCM_CAMERA_BYTE = 14;
    internal const int T1_ACCS_FCM_BYTE = 14;
    internal const int T1_LDW_BYTE = 15;
    internal const int T1_CAMERA_BYTE = 15;
    internal const int T1_AVN_BYTE = 15;
    internal const int T1_OSS_BYTE = 15;
    /// <summary>
    /// Model year and vehicle line sit at 16 and 17. Separate entertainment-specific copies are at
    /// 74 and 75, and a half-year entry is at 39.
    /// </summary>
    internal const int T1_MODEL_YEAR_BYTE = 16;
    internal const int T1_VEHICLE_LINE_BYTE = 17;
    internal const int T1_DESTINATION_BYTE = 18;
    internal const int T1_AFS_TYPE_BYTE = 18;
    internal const int T1_EPS_TYPE_BYTE = 19;
    internal const int T1_SKIM_IMMOBILIZER_BYTE = 19;
    internal const int T1_HANDLE_SIDE_BYTE = 19;
    internal const int T1_HEADLAMP_LEVELING_SYSTEM_TYPE_BYTE = 20;
    internal const int T1_ABS_BYTE = 20;
    internal const int T1_ESP_ASC_BYTE = 20;
    internal const int T1_MULTIMEDIA_CAN_BYTE = 20;
    internal const int T1_TPMS_INFO_BYTE = 21;
    internal const int T1_HEADLAMP_LEVELING_DEVICE_TYPE_BYTE = 21;
    internal const int T1_SPEED_POINTER_TFT_COMBIMETER_BYTE = 22;
    internal const int T1_TACHO_POINTER_TFT_COMBIMETER_BYTE = 22;
    /// <summary>
    /// TPMS, its off-mode function and RKE all share index 24.
    /// </summary>
    internal const int T1_TPMS_BYTE = 24;
    internal const int T1_TPMS_OFF_MODE_FUNCTION_BYTE = 24;
    internal const int T1_RKE_BYTE = 24;
    internal const int T1_VEHICLE_MODEL_FOR_ASC_BYTE = 25;
    internal const int T1_BRAKE_MODEL_FOR_ASC_BYTE = 25;
    internal const int T1_HBA_TYPE_BYTE = 26;
    internal const int T1_ABS_TYPE_BYTE = 26;
    internal const int T1_TCL_TYPE_BYTE = 26;
    internal const int T1_ASC_TYPE_BYTE = 27;
    internal const int T1_HSA_TYPE_BYTE = 27;
    internal const int T1_ASG_BRAKE_HOLD_TYPE_BYTE = 28;
    internal const int T1_PREFILL_BRAKE_BYTE = 28;
    internal const int T1_ENHANCED_TCL_BYTE = 28;
    internal const int T1_TSA_TYPE_BYTE = 29;
    internal const int T1_ACC_TYPE_FOR_ASC_BYTE = 29;
    internal const int T1_FCM_TYPE_FOR_ASC_BYTE = 29;
    /// <summary>
    /// HI at 30 comes before LO at 31, so read as one value the high byte comes first. For example,
    /// 0x07 at 30 and 0xD0 at 31 give 0x07D0 = 2000.
    /// </summary>
    internal const int T1_TIRE_CIRC_HI_BYTE = 30;
    internal const int T1_TIRE_CIRC_LO_BYTE = 31;
    internal const int T1_AC_CONTROL_TYPE_BYTE = 32;
    internal const int T1_REMOTE_BYTE = 32;
    internal const int T1_ENGINE_TYPE_BYTE = 33;
    internal const int T1_ENGINE_POWER_BYTE = 34;
    internal const int T1_TRANSMISSION_BYTE = 34;
    internal const int T1_HAZARD_CONTROL_REMOTE_BYTE = 35;
    internal const int T1_DOOR_LOCK_CONTROL_REMOTE_BYTE = 35;
    internal const int T1_KEYLESS_OPERATION_SYSTEM_BYTE = 35;
    internal const int T1_FINAL_GEAR_RATIO_BYTE = 35;
    internal const int T1_FINAL_DRIVE_BYTE = 36;
    internal const int T1_REAR_DIFFERENTIAL_LOCK_BYTE = 36;
    internal const int T1_FREE_WHEEL_BYTE = 36;
    internal const int T1_TRANSFER_TYPE_BYTE = 36;
    internal const int T1_KOS_DOOR_ENTRY_TYPE_BYTE = 36;
    internal const int T1_ETG_BUZZER_BYTE = 37;
    internal const int T1_ETG_ANSWERBACK_BYTE = 37;
    internal const int T1_ETG_TYPE_BYTE = 37;
    internal const int T1_IDLE_NEUTRAL_CONTROL_BYTE = 38;
    internal const int T1_G_SENSOR_FOR_CVT_BYTE = 38;
    internal const int T1_TM_OIL_COOLER_BYTE = 38;
    internal const int T1_TRANSMISSION_CONTROL_TYPE_BYTE = 38;
    internal const int T1_MODEL_YEAR_HALF_BYTE = 39;
    internal const int T1_POWER_WINDOW_OPEN_STATUS_DISPLAY_REMOTE_BYTE = 39;
    internal const int T1_ION_GENERATOR_CONFIG_BYTE = 39;
    internal const int T1_GSI_SYSTEM_PRESENT_BYTE = 39;
    internal const int T1_ESL_PRESENT_BYTE = 39;
    internal const int T1_KOS_GATE_TRUNK_TYPE_BYTE = 40;
    internal const int T1_ENGINE_TYPE_FOR_OSS_BYTE = 40;
    internal const int T1_KOS_LF_OUT_PARAMETER_SELECTION_BYTE = 41;
    internal const int T1_TRANSMISSION_FOR_OSS_BYTE = 41;
    internal const int T1_OPTION_HEATER_EQUIPMENT_BYTE = 41;
    internal const int T1_FUEL_TANK_TYPE_BYTE = 42;
    internal const int T1_REAR_DOOR_TYPE_BYTE = 42;
    /// <summary>
    /// The service reminder month, km and mile entries each have their own byte, at 43, 44 and 45,
    /// with no sharing.
    /// </summary>
    internal const int T1_SERVICE_REMINDER_MONTH_BYTE = 43;
    internal const int T1_SERVICE_REMINDER_KM_BYTE = 44;
    internal const int T1_SERVICE_REMINDER_MILE_BYTE = 45;
    /// <summary>
    /// Index 46 is shared by six names.
    /// </summary>
    internal const int T1_GCC_SPEED_ALARM_INDICATOR_BYTE = 46;
    internal const int T1_DRIVE_MODE_PRESENT_BYTE = 46;
    internal const int T1_AUTOMATIC_HIGH_BEAM_FUNCTION_BYTE = 46;
    internal const int T1_ASG_STATUS_PRESENT_BYTE = 46;
    internal const int T1_ECO_GAUGE_PRESENT_BYTE = 46;
    internal const int T1_ECO_SCORE_PRESENT_BYTE = 46;
    internal const int T1_TAIL_GATE_TYPE_BYTE = 47;
    internal const int T1_STEERING_WHEEL_SWITCH_PRESENT_BYTE = 47;
    internal const int T1_OUTSIDE_AMBIENT_TEMP_INDICATOR_BYTE = 47;
    internal const int T1_REMOTE_ENGINE_STARTER_BYTE = 48;
    internal const int T1_COMFORT_FLASHER_TYPE_BYTE = 48;
    internal const int T1_SYNC_WITH_REAR_WIPER_BY_REVERSE_BYTE = 48;
    internal const int T1_DEAD_LOCK_OPERATION_CUSTOMIZE_BYTE = 48;
    internal const int T1_ACC_AUTO_CUT_BYTE = 48;
    internal const int T1_DOOR_SYNC_ROOM_LAMP_AUTO_CUT_BYTE = 49;
    internal const int T1_HORN_CHIRP_BY_RKE_BYTE = 49;
    internal const int T1_ROOM_LAMP_DELAY_TIMER_BYTE = 49;
    internal const int T1_ROOM_LAMP_BY_HL_BYTE = 49;
    internal const int T1_OUTER_BUZZER_VOLUME_CUSTOMIZE_BYTE = 49;
    internal const int T1_PANIC_ALARM_BYTE = 49;
    internal const int T1_MULTI_MODE_RKE_BYTE = 50;
    internal const int T1_KEY_REMINDER_UNLOCK_BYTE = 50;
    internal const int T1_SECURITY_ALARM_MODE_BYTE = 50;
    internal const int T1_SECURITY_ALARM_FUNCTION_BYTE = 50;
    internal const int T1_PRE_ALARM_BYTE = 51;
    internal const int T1_MANNER_SWITCH_BYTE = 51;
    internal const int T1_RLS_AMBIENT_TEMP_ADJUSTMENT_BYTE = 51;
    internal const int T1_RLS_AMBIENT_TEMP_CONTROL_TYPE_BYTE = 51;
    internal const int T1_RKE_DOOR_UNLOCK_CONDITION_BYTE = 51;
    internal const int T1_DRL_TAIL_SIGNAL_BYTE = 51;
    internal const int T1_AUTO_LIGHT_CONTROL_BYTE = 52;
    internal const int T1_AUTO_LIGHT_CONTROL_MODE_BYTE = 52;
    internal const int T1_SYNC_WITH_WIPER_WASHER_BYTE = 52;
    internal const int T1_LED_HEAD_LAMP_INDICATOR_BYTE = 52;
    internal const int T1_REAR_DEFOGGER_TIMER_BYTE = 52;
    internal const int T1_PW_KEY_OFF_TIMER_TYPE_BYTE = 53;
    internal const int T1_PW_DR_WITH_LIN_COMM_BYTE = 53;
    internal const int T1_PW_AS_WITH_LIN_COMM_BYTE = 53;
    internal const int T1_PW_RR_WITH_LIN_COMM_BYTE = 53;
    internal const int T1_PW_RL_WITH_LIN_COMM_BYTE = 53;
    internal const int T1_RLS_BYTE = 54;
    internal const int T1_RLS_OVERWIPE_TYPE_BYTE = 54;
    internal const int T1_RLS_WS_TYPE_BYTE = 54;
    internal const int T1_SHIFT_LOCK_BYTE = 54;
    internal const int T1_DRL_TYPE_BYTE = 55;
    internal const int T1_VEHICLE_TYPE_FOR_ETACS_FUNCTION_BYTE = 55;
    internal const int T1_DRL_FUNCTION_BYTE = 55;
    internal const int T1_HEAD_LAMP_BYTE = 56;
    internal const int T1_HEAD_LAMP_WASHER_BYTE = 56;
    internal const int T1_HEAD_LAMP_AUTO_CUT_BYTE = 56;
    internal const int T1_TURN_SIGNAL_BULB_BYTE = 57;
    internal const int T1_FRON_FOG_LAMP_MODE_BYTE = 57;
    internal const int T1_FRONT_FOG_LAMP_BYTE = 57;
    internal const int T1_REAR_FOG_LAMP_BYTE = 57;
    internal const int T1_REAR_WIPER_BYTE = 58;
    internal const int T1_WIPER_WASHER_CHECK_VALVE_BYTE = 58;
    internal const int T1_HORN_TYPE_BYTE = 58;
    internal const int T1_DOOR_LOCK_SYSTEM_BYTE = 58;
    internal const int T1_ESS_BY_TURN_LAMP_BYTE = 58;
    internal const int T1_ESS_CANCEL_FUNCTION_BYTE = 58;
    internal const int T1_FOLD_MIRROR_BYTE = 59;
    internal const int T1_TRUNK_OPENER_MODE_BYTE = 59;
    internal const int T1_OSS_ACC_AUTO_CUT_CUSTOMIZE_BYTE = 59;
    internal const int T1_HORN_TYPE_SELECT_BYTE = 59;
    internal const int T1_ANSWER_BACK_OPERATION_TIME_BYTE = 59;
    internal const int T1_AUTO_DOOR_LOCK_UNLOCK_BYTE = 60;
    internal const int T1_AUTO_DOOR_LOCK_TYPE_BYTE = 60;
    internal const int T1_CRASH_DETECTION_LOCK_MASK_WRONG_LOCK_BYTE = 60;
    internal const int T1_GATE_TRUNK_BYTE = 60;
    internal const int T1_DOOR_UNLOCK_BY_IG_LOCK_CUSTOMIZE_BYTE = 60;
    internal const int T1_REAR_WIPER_MODE_BYTE = 61;
    internal const int T1_RR_WIPER_BY_REVERSE_CUSTOMIZE_BYTE = 61;
    internal const int T1_RLS_COMMUNICATION_TYPE_BYTE = 61;
    internal const int T1_COMING_HOME_LIGHT_CUSTOMIZE_BYTE = 61;
    internal const int T1_WELCOME_LIGHT_CUSTOMIZE_BYTE = 61;
    internal const int T1_CRASH_DETECTION_TYPE_BYTE = 62;
    internal const int T1_AUTO_DOOR_UNLOCK_CUSTOMIZE_BYTE = 62;
    internal const int T1_TM_FOR_AUTO_DOOR_UNLOCK_BYTE = 62;
    internal const int T1_CENTRAL_DOOR_LOCK_WASHER_WARNING_BYTE = 62;
    internal const int T1_DR_LOCK_SW_CENTRAL_DOOR_UNLOCK_BYTE = 62;
    internal const int T1_CRASH_DETECT_CENTRAL_DOOR_UNLOCK_BYTE = 63;
    /// <summary>
    /// Index 66 carries four names (ACC function, two FCM functions, auto hold), while the ACC and
    /// FCM type entries follow at 67 and 68.
    /// </summary>
    internal const int T1_ACC_FUNCTION_BYTE = 66;
    internal const int T1_FCM_FUNCTION_BYTE = 66;
    internal const int T1_FCM_FUNCTION_2_BYTE = 66;
    internal const int T1_AUTO_HOLD_BYTE = 66;
    internal const int T1_ACC_TYPE_BYTE = 67;
    internal const int T1_FCM_TYPE_BYTE = 68;
    internal const int T1_LDW_EQUIPMENT_STATUS_BYTE = 69;
    internal const int T1_LDW_PARAMETER_STATUS_BYTE = 69;
    internal const int T1_LDW_PRODUCTION_SETUP_STATUS_BYTE = 69;
    internal const int T1_UMS_PAC_EQUIPMENT_STATUS_BYTE = 71;
    internal const int T1_CORNER_SENSOR_EQUIPMENT_STATUS_BYTE = 71;
    internal const int T1_BSW_EQUIPMENT_STATUS_BYTE = 71;
    internal const int T1_HDC_TYPE_BYTE = 72;
    internal const int T1_ACCELERATION_MODEL_FOR_ASC_BYTE = 72;
    internal const int T1_SONAR_PARAMETER_STATUS_BYTE = 73;
    internal const int T1_AUTOMATIC_HIGH_BEEM_TYPE_BYTE = 73;
    internal const int T1_ENTERTAINMENT_MODEL_YEAR_BYTE = 74;
    internal const int T1_ENTERTAINMENT_VEHICLE_LINE_BYTE = 75;
    internal const int T1_TURN_BY_TURN_STATUS_BYTE = 77;
    internal const int T1_GATEWAY_FUNCTION_TYPE_BYTE = 78;
    internal const int T1_DESTNATION_FOR_E_CAL_BYTE = 78;
    /// <summary>
    /// All eight fuel-type names below map to the single byte at index 79.
    /// </summary>
    internal const int T1_FUEL_TYPE1_FOR_E_CAL_BYTE = 79;
    internal const int T1_FUEL_TYPE2_FOR_E_CAL_BYTE = 79;
    internal const int T1_FUEL_TYPE3_FOR_E_CAL_BYTE = 79;
    internal const int T1_FUEL_TYPE4_FOR_E_CAL_BYTE = 79;
    internal const int T1_FUEL_TYPE5_FOR_E_CAL_BYTE = 79;
    internal const int T1_FUEL_TYPE6_FOR_E_CAL_BYTE = 79;
    internal const int T1_FUEL_TYPE7_FOR_E_CAL_BYTE = 79;
    internal const int T1_FUEL_TYPE8_FOR_E_CAL_BYTE = 79;
    internal const int T1_SOUND_TYPE_FOR_E_CAL_BYTE = 80;
    internal const int T1_I_DISP_DESTINATION_BYTE = 80;
    internal const int T1_CAMERA_DISPLAY_TYPE_BYTE = 81;
    internal const int T1_PREDICTIVE_GUIDE_LINE_BYTE = 81;
    internal const int T1_CAMERA_ECU_TYPE_BYTE = 81;
    /// <summary>
    /// FCM_TYPE_2 is at 82, but its ASC counterpart is at 84, not next to it.
    /// </summary>
    internal const int T1_FCM_TYPE_2_BYTE = 82;
    internal const int T1_FCM_TYPE_2_FOR_ASC_BYTE = 84;
    internal const int T1_DYNAMIC_BRAKE_TYPE_BYTE = 85;
    internal const int T1_BSD_LCA_TYPE_1_BYTE = 85;
    internal const int T1_BSD_LCA_TYPE_2_BYTE = 85;
    /// <summary>
    /// RCTA types 1 to 5 share index 86, while type 6 moves to 87. Code that walks the RCTA types
    /// cannot assume they all sit in one byte.
    /// </summary>
    internal const int T1_RCTA_TYPE_1_BYTE = 86;
    internal const int T1_RCTA_TYPE_2_BYTE = 86;
    internal const int T1_RCTA_TYPE_3_BYTE = 86;
    internal const int T1_RCTA_TYPE_4_BYTE = 86;
    internal const int T1_RCTA_TYPE_5_BYTE = 86;
    /// <summary>
    /// At 87 this is the highest T1 index.
    /// </summary>
    internal const int T1_RCTA_TYPE_6_BYTE = 87;

    /// <summary>
    /// T2 is dense: indices 0 to 40 each name exactly one byte, with no gaps or sharing. Writing
    /// one entry never touches another name's byte, and the table covers 41 bytes.
    /// </summary>
    internal const int T2_TURN_POWER_BYTE = 0;
    internal const int T2_COMFORT_FLASHER_BYTE = 1;
    internal const int T2_COMFORT_FLASHER_CUSTOM_BYTE = 2;
    internal const int T2_HAZARD_ANSWER_BACK_BYTE = 3;
    internal const int T2_FRONT_WIPER_OPERATION_BYTE = 4;
    internal const int T2_FRONT_WIPER_OPERATION_RLS_BYTE = 5;
    internal const int T2_WIPER_WASHR_BYTE = 6;
    internal const int T2_INTERVAL_TIMER_OF_REAR_WIPER_BYTE = 7;
    internal const int T2_P_W_MAIN_SW_DURING_P_W_LOCKED_BYTE = 8;
    internal const int T2_POWER_WINDOW_KEY_OFF_TIMER_BYTE = 9;
    internal const int T2_DURING_KEY_OFF_TIMER_BYTE = 10;
    internal const int T2_AUTO_FOLD_MIRROR_BYTE = 11;
    internal const int T2_HEAD_LAMP_AUTO_CUT_CUSTOM_BYTE = 12;
    internal const int T2_HEAD_LAMP_AUTO_CUT_CUSTOM_FOR_F_SPEC_BYTE = 13;
    internal const int T2_SENSITIVITY_FOR_AUTO_LIGHT_BYTE = 14;
    internal const int T2_SENSITIVITY_FOR_AUTO_LIGHT_RLS_BYTE = 15;
    internal const int T2_AUTO_LIGHT_LINKED_WIPER_BYTE = 16;
    internal const int T2_AUTO_DOOR_UNLOCK_BY_P_POSITION_BYTE = 17;
    internal const int T2_INTERIOR_ILLUMINATION_CONTROL_BYTE = 18;
    internal const int T2_DOOR_SYNC_ROOM_LAMP_AUTO_CUT_TIMER_BYTE = 19;
    internal const int T2_ACC_AUTO_CUT_TIMER_BYTE = 20;
    internal const int T2_DOOR_UNLOCK_MODE_BYTE = 21;
    internal const int T2_HORN_CHIRP_BY_RKE_BYTE = 22;
    internal const int T2_TIMER_LOCK_TIMER_BYTE = 23;
    internal const int T2_MULTI_MODE_RKE_CUSTOM_BYTE = 24;
    internal const int T2_ROOM_LAMP_DELAY_TIMER_WITH_DOOR_BYTE = 25;
    internal const int T2_SECURITY_ALARM_CUSTOM_BYTE = 26;
    internal const int T2_BUZZER_ANSWER_BACK_BYTE = 27;
    internal const int T2_KOS_FEATURE_BYTE = 28;
    internal const int T2_KOS_UNLOCK_DISABLE_TIME_BYTE = 29;
    internal const int T2_OUTER_BUZZER_VOLUME_BYTE = 30;
    internal const int T2_FOB_DETECTED_TO_GET_OUT_OF_CAR_BYTE = 31;
    internal const int T2_DEAD_LOCK_OPERATION_BYTE = 32;
    internal const int T2_REMOTE_ENGINE_STARTER_ANSWER_BACK_BYTE = 33;
    internal const int T2_ACC_POWER_AUTO_CUT_OSS_BYTE = 34;
    internal const int T2_AUTO_DOOR_LOCK_BY_VEHICLE_SPEED_BYTE = 35;
    internal const int T2_REMOTE_FUNCTION_BYTE = 36;
    internal const int T2_REAR_WIPER_SYNCHRONIZED_WITH_REVERSE_GEAR_BYTE = 37;
    internal const int T2_AUTO_DOOR_UNLOCK_BY_IGNITION_LOCK_POSITION_BYTE = 38;
    internal const int T2_COMING_HOME_LIGHT_BYTE = 39;
    internal const int T2_WELCOME_LIGHT_BYTE = 40;

    /// <summary>
    /// T3 runs from 0 to 15 with index 7 unnamed. Index 10 carries eight names and index 11 carries
    /// seven.
    /// </summary>
    internal const int T3_ENG_VEHICLE_LINE_BYTE = 0;
    internal const int T3_ENG_MODEL_YEAR_BYTE = 1;
    internal const int T3_ENG_DESTINATION_BYTE = 2;
    internal const int T3_ENG_DETAIL_DESTINATION_BYTE = 3;
    internal const int T3_ENG_ENGINE_TYPE_BYTE = 4;
    internal const int T3_ENG_FINAL_DRIVE_BYTE = 5;
    internal const int T3_ENG_FINAL_GEAR_RATIO_BYTE = 6;
    /// <summary>
    /// The HI/LO suffix follows BYTE here, unlike the T1 pair. The order is the same, high byte
    /// first, at 8 and 9.
    /// </summary>
    internal const int T3_TIRE_CIRC_BYTE_HI = 8;
    internal const int T3_TIRE_CIRC_BYTE_LO = 9;
    internal const int T3_ENG_IMMOBILIZER_BYTE = 10;
    internal const int T3_ENG_AS_AND_G_BYTE = 10;
    internal const int T3_ENG_ABS_BYTE = 10;
    internal const int T3_ENG_ASC_BYTE = 10;
    internal const int T3_ENG_EPS_BYTE = 10;
    internal const int T3_ENG_ECO_INDICATOR_BYTE = 10;
    internal const int T3_ENG_ADAPTIVE_CRUISE_CONTROL_BYTE = 10;
    internal const int T3_ENG_ECO_MODE_SW_BYTE = 10;
    internal const int T3_ENG_POWER_WINDOW_DR_BYTE = 11;
    internal const int T3_ENG_POWER_WINDOW_AS_BYTE = 11;
    internal const int T3_ENG_POWER_WINDOW_RR_BYTE = 11;
    internal const int T3_ENG_POWER_WINDOW_RL_BYTE = 11;
    internal const int T3_ENG_POWER_WINDOW_BK_BYTE = 11;
    internal const int T3_ENG_SUN_ROOF_BYTE = 11;
    internal const int T3_ENG_M_T_OIL_TEMP_SENSOR_BYTE = 11;
    internal const int T3_ENG_CRUISE_CONTROL_BYTE = 12;
    internal const int T3_ENG_SPEED_LIMIT_FUNC_BYTE = 12;
    /// <summary>
    /// Cruise control and speed limit each have a name at index 12 and an _OPTION_CODING name at
    /// index 13.
    /// </summary>
    internal const int T3_ENG_CRUISE_CONTROL_OPTION_CODING_BYTE = 13;
    internal const int T3_ENG_SPEED_LIMIT_FUNC_OPTION_CODING_BYTE = 13;
    internal const int T3_ENG_UMS_PAC_CONTROL_BYTE = 14;
    internal const int T3_ENG_EPB_BYTE = 14;
    internal const int T3_ENG_SOFTWARE_SPECIFICATION_VARIATION_BYTE = 15;
}
