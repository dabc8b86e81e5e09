// A window that closes with an animation. There is no animation engine here: Quit sets the end state at once.
public class DCAnimateClose : DCObject
{
}
