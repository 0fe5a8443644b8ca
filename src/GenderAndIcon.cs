/*
 * A player's avatar: gender and icon index. The person icons are numbered 1 to 9 (their sprite
 * names put a 0 before the one digit, head_charac_m01); the icons from 10 on are animals, which
 * have no gender.
 */
public class GenderAndIcon
{
    public Gender gender;
    public int iconIndex;

    public GenderAndIcon(Gender gender, int iconIndex)
    {
        this.gender = gender;
        this.iconIndex = iconIndex;
    }

    public bool IsAnimal() => iconIndex >= 10;
}
