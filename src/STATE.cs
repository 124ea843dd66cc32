public enum STATE {
	START
}
