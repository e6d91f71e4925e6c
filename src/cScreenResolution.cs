/// <summary>
/// Holds a width and height pair and formats it as "W x H" text.
/// </summary>
public class cScreenResolution {
    public int mX;
    public int mY;
    
    public cScreenResolution(int xIn, int yIn) {
        mX = xIn;
        mY = yIn;
    }

    public string getString() {
        return "" + mX + " x " + mY;
    }
}
