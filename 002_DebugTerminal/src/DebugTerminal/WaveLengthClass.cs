/*
 * Holds a device's selectable parameter list, parsed from a query reply: cMivelinWaveLength reads
 * discrete or continuous wavelength answers, and SensorParamWithStandatrdlIndex reads a generic
 * answer made of an index followed by values. Both classes first pass the reply through
 * MyFunctions.CommandAnswerClearing, stop if that reports failure, and then split the reply on
 * spaces. The parsed list is read through a 1-based current index, whose setter rejects values
 * outside the parsed range, and ParamByIndex returns "OutOfRange" for bad positions. UpdateParam
 * must succeed before CurrentParam or Length is read.
 */
namespace DebugTerminal
{
    using System;
    using System.Windows.Forms;

    public class cMivelinWaveLength
    {
        //The wavelength paramirt has index and qlitty to save.
        //The index describe the cuurent index that the machine use to find the wavelength index
        //the other argument is the available indexes.

        short index;
        string[] wl;//holds all the availble wavelengths
        bool valid;
        ushort minIndex;
        ushort maxIndex;
        string queryCommand;
        string changeCommand;
        string type;
        uint maxWL;
        uint minWL;

        public cMivelinWaveLength()
        {
            valid = false;
            wl = null;
            // index starts at -99 and maxIndex at 0, below minIndex 1, so the Index setter rejects
            // every value until UpdateParam fills the list.
            index = -99;
            minIndex = 1;
            maxIndex = 0;
            maxWL = minWL = 0;
        }
        //determine the data from answer 
        public void UpdateParam(string QueryAnswer)
        {
            try
            {
                bool boolRes = false;
                string[] splitedString;
                int i = 0;

                // When the clearing step reports failure through boolRes, all fields keep their
                // previous values.
                QueryAnswer = MyFunctions.CommandAnswerClearing(QueryAnswer, ref boolRes);

                if (!boolRes)
                    return;
                if (QueryAnswer.ToUpper().Contains("DISCRETE") == true)		//Discrete:   5 input, wavelengths=		632*, 630, 635, 640, 645, 650, 655, 660, 665, 670, 
                {
                    QueryAnswer = QueryAnswer.Replace("*", "");
                    QueryAnswer = MyFunctions.SetOneSpacebetweenParam(QueryAnswer);
                    QueryAnswer = QueryAnswer.Trim();
                    splitedString = QueryAnswer.Split(' ');
                    // Setting QueryAnswer to "*" makes the CONTINUOUS test below fail, so only one
                    // format is parsed per reply.
                    QueryAnswer = "*";
                    type = "DISCRETE";
                    // Token 1 is the current index and the tokens from 2 on are the values, so
                    // "DISCRETE 2 660 650" gives index 2, maxIndex 2 and wl {660, 650}.
                    index = Convert.ToInt16(splitedString[1]);
                    maxIndex = (ushort)(splitedString.Length - 2);
                    wl = new string[maxIndex];
                    for (i = 2; i < splitedString.Length; i++)
                        wl[i - 2] = splitedString[i];
                    valid = true;
                }
                if (QueryAnswer.ToUpper().Contains("CONTINUOUS")) //Continuous from 313 to 546 (nm), 5 input, wavelength 543*, 640, 546, 313, 635,
                {
                    QueryAnswer = QueryAnswer.Replace("*", null);
                    QueryAnswer = MyFunctions.SetOneSpacebetweenParam(QueryAnswer);
                    splitedString = QueryAnswer.Split(' ');
                    QueryAnswer = "*";
                    type = "CONTINUOUS";
                    // Tokens 1 to 3 are the lower wavelength, the upper wavelength and the current
                    // index, and the rest are values, so "CONTINUOUS 313 546 1 543 640" gives the
                    // range 313 to 546, index 1 and wl {543, 640}.
                    minWL = Convert.ToUInt32(splitedString[1]);
                    maxWL = Convert.ToUInt32(splitedString[2]);
                    index = Convert.ToInt16(splitedString[3]);
                    maxIndex = (ushort)(splitedString.Length - 4);
                    wl = new string[maxIndex];
                    for (i = 4; i < splitedString.Length; i++)
                        wl[i - 4] = splitedString[i];
                    valid = true;
                }
            }
            catch
            { valid = false; }
        }


        public string Type
        { get { return type; } }
        public uint MaxWL
        { get { return maxWL; } }
        public uint MinWL
        { get { return minWL; } }
        public uint MaxIndex
        { get { return maxIndex; } }
        public short Index
        {
            get { return index; }
            // Out-of-range values are dropped silently and the old index is kept.
            set { index = ((value >= minIndex) && (value <= MaxIndex)) ? value : index; }
        }
        public bool Valid
        { get { return valid; } }
        public string CurrentParam
        {
            // index is 1-based, so it must come from a successful UpdateParam; the constructor's
            // -99 is not a valid position.
            get { return wl[index-1]; }
        }
        public string ParamByIndex(ushort Index)
        {
            // Positions are 1-based, and the extra check against wl.Length guards the array read.
            if ((Index < minIndex) || (Index > MaxIndex))
                return "OutOfRange";
            if (Index <= wl.Length)
                return wl[Index - 1];
            else
                return "OutOfRange";
        }

    }
    class SensorParamWithStandatrdlIndex
    {
        //The index is selected from an index that accroding the following description - the index range is 1 to max index. 
        //The conctore is {index {type=Discrete(listed index information) or type= continuous (wavelenghte start, end, index}, {index
        //example: 1" discrete 660,650"index = {1,2} = [660,650]
        //example2: 1" continuous 6000 10000 253 50 500"index = {1,2,3,4,5} = [6000,10000,253,50,500]


        //to explained: example2; only wavelengthe index 3 (253) exchangable. the 500,500 indexes are the paramirter widths in which the machine measure (count start from the machine index);

        short index;
        string[] ranges;
        bool valid;
        ushort MinIndex;
        ushort MaxIndex;
        string queryCommand;
        string changeCommand;
        string type;
        string maxWL;
        string MinWL;
        public SensorParamWithStandatrdlIndex(string QueryCommand, string ChangeCommand)
        {
            valid = false;
            ranges = null;
            index = -99;
            MinIndex = 1;
            MaxIndex = 0;
            queryCommand = QueryCommand;
            changeCommand = ChangeCommand;
        }
        public void UpdateParam(string QueryAnswer)
        {
            bool boolRes = false;
            MinWL = "";
            maxWL = "";
            // Min and Max are reset to "" first, so a reply that is not continuous, or that fails
            // clearing, leaves them empty.
            QueryAnswer = MyFunctions.CommandAnswerClearing(QueryAnswer, ref boolRes);
            if (!boolRes)
                return;
            string[] splitedString = QueryAnswer.Split(' ');

            // A reply of a single token leaves every field except Min and Max unchanged.
            if (splitedString.Length > 1)
            {
                int w = 0;
                {
                    // Token 0 must be numeric; this method has no try block, so Convert.ToInt32
                    // throws to the caller on other text.
                    w = Convert.ToInt32(splitedString[0]);
                    index = (short)w;
                    valid = true;
                    // MaxIndex also counts the index token, so it is one more than ranges.Length;
                    // the Index setter checks both limits.
                    MaxIndex = (ushort)splitedString.Length;
                    ranges = new string[splitedString.Length - 1];
                    w = 0;
                    for (; w < ranges.Length; w++)
                    {
                        ranges[w] = splitedString[w + 1];
                    }
                    // The first value names the type, so "3 CONTINUOUS 6000 10000 253" gives
                    // ranges {CONTINUOUS, 6000, 10000, 253}, Min "6000" and Max "10000", and
                    // ParamByIndex(4) returns "253".
                    type = splitedString[1];
                    if (type.ToUpper().Contains("CONTINUOUS"))
                    {
                        MinWL = splitedString[2];
                        maxWL = splitedString[3];
                    }    
                }
            }
        }
        public short Index
        {
            get { return index; }
            set { index = ((value >= MinIndex) && (value <= MaxIndex) && (value <= ranges.Length)) ? value : index; }
        }
        public string QueryCommand
        {
            get { return queryCommand; }
        }
        public string Type
        {
            get { return type; }
        }
       
        public string Max { get { return maxWL; } }
        
        public string Min { get { return MinWL; } }
                public string ChangeCommand
        {
            get { return changeCommand; }
        }
        public ushort Length
        {
            // Reading Length before a successful UpdateParam fails, because ranges is still null.
            get { return (ushort)ranges.Length; }
        }
        public bool Valid
        {
            get { return valid; }
        }
        public string CurrentParam
        {
            // Uses a 1-based index, as the setter does.
            get { return ranges[index-1]; }
        }
        public string ParamByIndex(ushort Index)
        {
            if ((Index < MinIndex) || (Index > MaxIndex))
                return "OutOfRange";
            if (Index <= ranges.Length)
                return ranges[Index - 1];
            else
                return "OutOfRange";
        }

    }
}
