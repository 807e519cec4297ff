namespace Protocol { internal class __TmpUnblock { } }
