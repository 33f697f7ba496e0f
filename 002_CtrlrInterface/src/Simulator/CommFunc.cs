namespace CtrlrInterface.Simulator
{
    /// <summary>
    /// Command ids on the simulator wire. Every line starts with the decimal value of one of these,
    /// and a reply carries the id of the request it answers. The client (MachineMsg, MySocket,
    /// TcpMachineClient) and the simulator server compile this same file, so the two tables can't drift.
    /// Where a command has a counterpart in Utilities.eCommand it takes that opcode number;
    /// disconnectServer is 99 to match the fixed "99 9999 Disconnect" line the client sends.
    /// </summary>
    public enum CommFunc : int
    {
        noFunc = 0,
        probeDisable = 1,
        move = 2,
        moveWrist = 6,
        measure = 7,
        getPosition = 11,
        exitMonitor = 14,
        loadProbe = 21,
        prehitMeasure = 22,
        suspendMonitor = 23,
        enableProbe = 24,
        rotProbe = 25,
        moveOneAxis = 26,
        activeWorkOffset = 30,
        getWorkOffset = 33,
        updateWorkOffset = 35,
        setG68 = 36,
        writeVariable = 37,
        updateToolOffset = 38,
        toolOffset = 39,
        readVariable = 43,
        manualmeasure = 50,
        moveRotary = 53,
        measureRotary = 54,
        inchMMStatus = 55,
        getCurrentTool = 56,
        checkExecuteProgramForSlaveMode = 57,
        changeSlaveStateVariableValue = 58,
        searchMeasure = 61,
        searchMoveRotaryTable = 62,
        areYouThere = 70,
        status = 71,
        getOpcodei = 72,
        getLastOp = 73,
        putlastop = 74,
        resetCnc = 75,
        getCommandStatus = 76,
        machineSpindle = 77,
        checkProbeSeated = 78,
        setUnit = 79,
        getMonitorRunningStatus = 80,
        disconnectServer = 99
    }
}
