// The simulated opponent's score.
public class Opponent {

	public static int OpponentScore;
	
}
