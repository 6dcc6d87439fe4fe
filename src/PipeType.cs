public enum PipeType
{
    enter,
    exit
}
