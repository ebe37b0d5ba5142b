// The data behind one cell of a recycling scroller.
public class ScrollerDataBase
{
}
