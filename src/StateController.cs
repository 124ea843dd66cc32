public class StateController {
	public static STATE state;
}
