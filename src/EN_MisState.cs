// State of an activity task, kept as an int: 0 not yet open, then open (unfinished), finished, reward taken.
public enum EN_MisState
{
    UnFinish = 1,
    Finish = 2,
    Got = 3,
}
