namespace FenriVo
{
    public delegate void EmptyEventHandler();
}
