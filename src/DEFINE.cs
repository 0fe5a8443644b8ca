/*
 * Item ids of the rewards a reward view draws with its own icons, and the icon of the ripening
 * fertiliser: E-coins (shown divided by 100), game coins, durians, the ripening fertiliser and the
 * twelve zodiac seeds.
 */
public static class DEFINE
{
    public const int BASE_GOLD_ID = 4;
    public const int BASE_SEED_ID = 1;
    public const int BASE_ENERGY_ID = 3001;
    public const int EXTEND_FERTILIZER_ID = 2002;
    public const string fertilizer_mature = "icon_chemical_fertilizer01";
    public const int EXTEND_RAT_SEED = 1101, EXTEND_COW_SEED = 1102, EXTEND_TIGER_SEED = 1103, EXTEND_RABBIT_SEED = 1104,
        EXTEND_DRAGON_SEED = 1105, EXTEND_SNAKE_SEED = 1106, EXTEND_HORSE_SEED = 1107, EXTEND_SHEEP_SEED = 1108,
        EXTEND_ONKEY_SEED = 1109, EXTEND_CHICKEN_SEED = 1110, EXTEND_DOG_SEED = 1111, EXTEND_PIG_SEED = 1112;
}
