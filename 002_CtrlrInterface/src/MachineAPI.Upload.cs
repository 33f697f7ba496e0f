namespace CtrlrInterface
{
    using Utilities;

    public partial class MachineAPI
    {
        /// <summary>
        /// Uploads a macro program to the control's default program location (no control path)
        /// and reports the outcome as an error code: ok, or Failed_to_uploade_macro_program with
        /// the reason in the log of the Comm.
        /// </summary>
        public ErrorCode UploadMacroProgram(string filepath, string filename, bool bOverwrite)
        {
            R ret = UploadMacroProgram(filepath, filename, string.Empty, bOverwrite);
            return ret.IsSuccess ? ErrorCode.ok : ErrorCode.Failed_to_uploade_macro_program;
        }
    }
}
