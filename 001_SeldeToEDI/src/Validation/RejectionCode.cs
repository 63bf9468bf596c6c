namespace SeldeTo.EDI.Validation
{
    /// <summary>
    /// Rule numbers that several records share; they are passed where a rule number is expected.
    /// </summary>
    public static class RejectionCode
    {
        public const int UnexpectedRecordEncounteredOrRecordOutOfOrder = 1;
        public const int ConditionalDependenceViolation = 2;
    }
}
