namespace SeldeTo.EDI.Meta {

    using System;

    /// <summary>
    /// Attribute describing a position in a string entry given by start position and length.
    /// </summary>
    public class StringPositionAttribute : Attribute {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="start">start position</param>
        /// <param name="length">length in characters for the field.</param>
        public StringPositionAttribute( int start, int length ) {

            // Start may be zero but not negative, and length must be at least one, so every
            // described field covers one or more characters. Example: Start 3, Length 5 covers
            // positions 3 to 7.
            if( start < 0 )
                throw new ArgumentOutOfRangeException( $"The parameter [start] for the string position attribute has to be greater or equal than zero, but was [{start}]." );

            if( length <= 0 )
                throw new ArgumentOutOfRangeException( $"The parameter [length] for the string position attribute has to be greater than zero, but was [{length}]." );

            this.Start = start;
            this.Length = length;
        }//StringPositionAttribute()


        /// <summary>
        /// Get the start position of the string.
        /// </summary>
        public int Start {get;}

        /// <summary>
        /// Get the length of the string.
        /// </summary>
        public int Length {get;}

    }//StringPositionAttribute

}//Namespace SeldeTo.EDI.Meta
