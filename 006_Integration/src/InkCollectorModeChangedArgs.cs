/*
 * Carries a collector mode and six on/off flags as event data. The constructor copies each
 * argument into a private field, and the read-only properties return those fields unchanged, so a
 * built instance never changes.
 */
using System;

/// <summary>
/// Summary description for InkCollectorModeChangedArgs.
/// </summary>
/// 
public class InkCollectorModeChangedArgs : System.EventArgs
{

    /// <summary>
    /// Constructor for the InkCollectorModeChanedArgs instance
    /// </summary>
    public InkCollectorModeChangedArgs(InkCollector.CollectorModeEnum mode, bool arrowFlag, bool dashedFlag, bool screenFlag, bool sineEnabled, bool shadedEnable, bool doubleLineEnable)
    {

        // The six flag parameters are all bool, so callers must pass them in the exact order
        // arrow, dashed, screen, sine, shaded, double line; swapped arguments still compile.
        this.collectorMode = mode;
        this.arrow = arrowFlag;
        this.dashed = dashedFlag;
        this.screen = screenFlag;
        this.sine = sineEnabled;
        this.shaded = shadedEnable;
        this.doubleLine = doubleLineEnable;
    }

    public InkCollector.CollectorModeEnum CollectorMode
    {
        get { return this.collectorMode; }
    }

    public bool Arrow
    {
        get { return this.arrow; }
    }
    
    public bool Dashed
    {
        get { return this.dashed; }
    }

    public bool Screen
    {
        get { return this.screen; }
    }

    public bool Sine
    {
        get { return this.sine; }
    }

    public bool Shaded
    {
        get { return this.shaded; }
    }

    public bool DoubleLine
    {
        get { return this.doubleLine; }
    }
    
    // fields
    private InkCollector.CollectorModeEnum  collectorMode;
    private bool arrow;
    private bool dashed;
    private bool screen;
    private bool sine;
    private bool shaded;
    private bool doubleLine;
}
