namespace WorkLog.Forms.WorkLog
{
    /// <summary>
    /// The Hours Report tab's segments, in their order.
    /// </summary>
    public enum WorkflowState
    {
        General,
        Report,
        Share
    }
}
