namespace SeldeTo.EDI.Meta
{
    /// <summary>
    /// Describes the structure of this field. Must be one ot the enumeration values.
    /// </summary>
    public enum DataTypEnumeration
    {
        /// <summary>
        /// A string that might have all printable ASCII characters.
        /// </summary>
        Alphanumeric,


        /// <summary>
        /// A True, False, or Unknown Flag
        /// </summary>
        Boolean,


        /// <summary>
        /// Equal to Boolean, but uses different, more case specific values
        /// </summary>
        Flag,


        /// <summary>
        /// date in the format [yy]yymmdd
        /// </summary>
        Date,


        /// <summary>
        /// numeric values, including space-filled values stand for 0
        /// </summary>
        Numeric,


        /// <summary>
        /// time, HHMMSS, or duration DDDHHMMSS
        /// </summary>
        TimeOrDuration,


        /// <summary>
        /// field with values from specified list (a lookup table)
        /// </summary>
        ListOrTableLookup
    }

    /// <summary>
    /// Formats of identifiers that are written out as separate parts in the file instead of one
    /// string.
    /// </summary>
    public enum DefaultFormatEnumeration
    {
        /// <summary>
        /// the formatString contains the
        /// value = XXX.XXX.XXX.X
        /// X is numeric 0-9
        /// length = 14
        /// </summary>
        TisCode,


        /// <summary>
        /// T-XXX.XXX.XXX-C
        /// X will always be numeric (0-9)
        ///T will be the three-alphanumeric ASCII code
        ///for the International Confederation of Societies of Authors and Composers that is normally used
        ///for data transfers, or when data is displayed.C shall be the “check digit” of the T-XXX.XXX.XXX
        ///portion of the number.  It is a reference number that can be calculated from the T-XXX.XXX.XXX
        ///portion of the ISWC and is used to lessen the risk of registering a duplicate ISWC.
        ///Actually, any blanks in the value in this field of the transaction record will be inserted when the
        ///International ISWC metadata is displayed as follows: T + Blank + XXX.XXX.XXX + Blank + C. For
        ///convenience of ISWC database servers the blanks will be removed before storing the Agency data.
        /// The C value should always be a “String of 1”, but if it is not, the ISWC will be rejected and
        /// returned to the source with an appropriate message.
        /// value = T-XXX.XXX.XXX-C
        ///XXX. XXX. XXX. X
        ///needs to be parsed and stored in separate fields:
        ///Agency: 3-digit code
        ///prefix (if exists) T
        ///Seq 1: N
        ///Seq 2: N
        ///Chk Dgt: N
        /// </summary>
        Iswc,

        /// <summary>
        /// AAA-NNNNNNNNNNC or NNNNNNNNNNN
        ///If the Name Number is reported as an 11-digit number, it should be reformatted to the form
        ///“nnn-nnnnnnnnc” before comparing with Society-assigned numbers or storing on the Agency work
        /// file. When transferring the information from the Agency work file to other societies, or reporting
        /// in CWR format, some Agencies use the dashes, others don’t, and the BRADETRO Common Codes code
        /// provides for either format. The standard is now to use nnn-nnnnnnnn-c (ie. with dashes and 1
        /// check digit).
        ///In the file all dashes will be suppressed and the check digit will be stripped off and stored 
        /// separately in the check digit field. During transition only, if an original 11-digit number 
        /// is received and matches our own composer master file, the check digit will be replaced, and 
        /// we may report it when returning information to other Agencies.
        /// value = AAA-NNNNNNNNNNC or NNNNNNNNNNN
        /// 
        /// needs to be parsed and stored in separate fields:
        /// Name Type: 2 char
        /// Agency code: 3 char
        /// Seq: 10 char
        /// Chk Dgt: 1 char
        /// 
        /// 
        /// OR !!!!!!!
        /// 
        ///needs to be parsed and stored in separate fields:
        ///Name Type: 2 char /// IP or NC (NameNumber IPNameNumber, NameCreatorNumber)
        ///Agency code: 3 char (may be present or not)
        ///Seq: 10 char        
        ///Chk Dgt: 1 char     (may be present or not)
        /// </summary>
        IpiNameNr,

        /// <summary>
        /// ANNNNNNNNNNC
        ///If the Base Number is reported as an 11-digit number (allowed in the Base Number field when
        ///Number Type = “I ”), it should be reformatted to the form “Annnnnnnnnnc”.  Examples are I-
        ///000030156-7, or I000030156-7 (more correct?)  before using the number.
        ///In the file the check digit will be stripped off and stored separately in the check digit field as it
        ///cannot be calculated until the actual output file is created.
        ///The rule of thumb is to use the format I000030156-7 everywhere except in the file where there
        ///will be no dashes, and the check digit field will be set to blanks and filled later.
        /// 
        /// </summary>
        IpiBaseNr,

        /// <summary>
        /// 13 digit number in the form XXXXXXXXXXXX.X
        /// needs to be stored in separate fields 
        /// Prefix: 12 numbers
        /// Chk Dgt: 1 x
        /// </summary>
        Ean13,


        /// <summary>
        /// 12 character alphanumeric identifier of the form AANNNNNNNNNN.
        /// needs to be stored in separate fields
        /// Country Code: 2 char
        /// Seq Nr: 10 digits
        /// </summary>
        Isrc
    }
}
