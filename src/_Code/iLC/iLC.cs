// A counter: Increment() adds one and returns the new count.
public class iLC {

	public static int Count;

	public static int Increment() {
		Count += 1;
		return Count;
	}
	
}
