/*
 * Contract for on-screen keyboard windows: topmost placement, cursor, unpinned position, disposal,
 * state restore and size.
 */
namespace KeyBoard
{
    public interface IKeyBoard
    {
        void SetTopMost();
        void SetKeyCusor();
        void InitUnPinPosition();
        void DisposeKeyBoard();
        void RestoreOriginalState();
        void ReplaceCircurmFlex();

        int TBHeight { get;  }
        int TBWidth { get; }
    
    }
   
}
