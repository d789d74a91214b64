/// <summary>
/// Achievement identifier strings, one const per achievement, fifteen in all. Each constant name
/// describes its achievement, and its value is the identifier string. As const strings, the values
/// are copied into referencing assemblies when those assemblies are built, so changing an
/// identifier means rebuilding them.
/// </summary>
public static class GPGSIds
{
    public const string achievement_zoo_master_restore_location_2 = "YOUR_ACHIEVEMENT_ID_01";

    public const string achievement_rake_rocks = "YOUR_ACHIEVEMENT_ID_02";

    public const string achievement_fruity_talent = "YOUR_ACHIEVEMENT_ID_03";

    public const string achievement_fruity_expert = "YOUR_ACHIEVEMENT_ID_04";

    public const string achievement_amazing_start = "YOUR_ACHIEVEMENT_ID_05";

    public const string achievement_zoo_helper_restore_location_1 = "YOUR_ACHIEVEMENT_ID_06";

    public const string achievement_mushroom_effect = "YOUR_ACHIEVEMENT_ID_07";

    public const string achievement_fruity_master = "YOUR_ACHIEVEMENT_ID_08";

    public const string achievement_zoo_guru_restore_location_3 = "YOUR_ACHIEVEMENT_ID_09";

    public const string achievement_booster_rocks = "YOUR_ACHIEVEMENT_ID_10";

    public const string achievement_pineapple_explosive = "YOUR_ACHIEVEMENT_ID_11";

    public const string achievement_dragoneye_explosion = "YOUR_ACHIEVEMENT_ID_12";

    public const string achievement_fruity_guru = "YOUR_ACHIEVEMENT_ID_13";

    public const string achievement_crazy_orange_blizzard = "YOUR_ACHIEVEMENT_ID_14";

    public const string achievement_abbage_attacks = "YOUR_ACHIEVEMENT_ID_15";
}
