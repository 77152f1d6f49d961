/// <summary>
/// Ball slots. A ball object's last digit is its value: the five Luffy balls are 0 to 4 and the
/// Ace ball is 5; MAX stays last as the count.
/// </summary>
public enum eBall
{
	Luffy1 = 0,
	Luffy2,
	Luffy3,
	Luffy4,
	LUFFY_WIND,
	Ace = 5,
	MAX = 6,
}
