/*
 * Keeps a fixed-size, newest-first list of command strings per key, loaded at construction from
 * the "Commands" section and written back after each Add or Clean. Add puts the new command in
 * slot 0, pushes older ones toward the end and removes later copies that match ignoring case.
 * GetUp and GetDown step a pointer through the slots for browsing, and Get reads the slot under
 * it. A pointer of -1 means no browsing is in progress; Add and Clean set it back to -1.
 */
using System;

namespace DebugTerminal{
    class CommandHistory{
        private const UInt16 MAX_COMMANDS_HISTORY=50;
        string[] commandHistory;
        public char Separaion{
            get{return COMMANDS_SEPARATION;}
        }
        private char COMMANDS_SEPARATION=';';
        /// <summary>
        /// -1 means not browsing; otherwise an index into commandHistory.
        /// </summary>
        int commandHistoryPointer=-1;
        string strKEY = "";
        /// <summary>
        /// Slots are set to "" only when stored history is found; otherwise they stay null. Because
        /// save ends every slot with the separator, 50 stored slots split into 51 pieces, and the
        /// loop stops after filling slot 49.
        /// </summary>
        public CommandHistory(string strKey="cmd",UInt16 size=MAX_COMMANDS_HISTORY){
            commandHistory=new string[size];
            strKEY = strKey;
            string strCommands;
            if((MyFunctions.iniRead("Commands", strKEY,out strCommands))>0){
                string[] commands=strCommands.Split(COMMANDS_SEPARATION);
                for(int i=0;i<commandHistory.Length;i++){commandHistory[i]="";}
                for(int i=0;i<commands.Length;i++){
                    if(i>=commandHistory.Length){break;}
                    commandHistory[i]=commands[i];
                }
            }
        }

        /// <summary>
        /// From -1 it moves to slot 0 and returns it; from 0 it goes back to -1 and returns "";
        /// otherwise it steps one slot toward newer entries.
        /// </summary>
        public string GetDown{
            get{
                if(commandHistoryPointer<0){commandHistoryPointer=0;}
                else{
                    if(commandHistoryPointer==0){commandHistoryPointer--;return("");}
                    commandHistoryPointer--;
                }
                return(Get);
            }
        }
        /// <summary>
        /// The pointer advances only past a non-empty slot, so browsing stops at the first empty
        /// one. Example with "a","b","": calls return a, b, "", then "" again at slot 2. At the
        /// last index it returns "" without moving.
        /// </summary>
        public string GetUp{
            get{
               if(commandHistoryPointer<0){commandHistoryPointer=0;return(Get);}
               if(commandHistoryPointer < (commandHistory.Length-1)){
                    if(commandHistory[commandHistoryPointer]!=""){commandHistoryPointer++;}
                    return(Get);}
               return("");
            }
        }
        public string Get{
            get{
                if(commandHistoryPointer>=0){
                    return(commandHistory[commandHistoryPointer]);
                }
                return(commandHistory[0]);
            }
        }

        public void Clean(){
            for(int i=0;i<commandHistory.Length;i++){commandHistory[i]="";}
            commandHistoryPointer=-1;
            save ();
        }

        /// <summary>
        /// Every slot is written, empty ones included, and each is followed by the separator, so
        /// the stored string always ends with it.
        /// </summary>
        private void save(){
            string strCommand="";
            for(int i=0;i<commandHistory.Length;i++){
                strCommand=strCommand+commandHistory[i]+COMMANDS_SEPARATION.ToString();
            }
            MyFunctions.iniSave("Commands",strKEY,strCommand);
        }

        public void Add(string cmd){
            try{    
            // Repeating the newest command, or entering a blank one, leaves the history unchanged.
            // With a null cmd, either this check returns or Trim throws into the catch.
            if(cmd==commandHistory[0]){return;}
            if(cmd.Trim().Length==0){return;}
            moveup(0);
            commandHistory[0]=cmd;
            // Slot 0 holds the new command, so the scan starts at 1 and stops before the last
            // slot.
            for(int i=1;i<(commandHistory.Length-1);i++){
                if( (commandHistory[i] != null) && (commandHistory[i].Length>0) && (commandHistory[i].ToUpper()==cmd.ToUpper()) ){movedown(i);}
            }
            save();
            commandHistoryPointer=-1;
            }catch(Exception){}
        }

        /// <summary>
        /// Copies run from the end backward, so slot startLoc ends up duplicated at startLoc+1 and
        /// the old last entry is lost.
        /// </summary>
        private void moveup(int startLoc){
            try{
            for(int i=(commandHistory.Length-1);i>startLoc;i--){
                commandHistory[i]=commandHistory[i-1];
            }}catch(Exception){}
        }

        /// <summary>
        /// Removes slot startLoc by shifting later entries up one and blanking the last slot.
        /// </summary>
        private void movedown(int startLoc){
           try{
            for(int i=startLoc;i<(commandHistory.Length-1);i++){
                commandHistory[i]=commandHistory[i+1];
            }
            commandHistory[commandHistory.Length-1]="";
            }catch(Exception){}
        }
    }
}
