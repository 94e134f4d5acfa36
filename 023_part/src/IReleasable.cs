interface IReleasable
{
    void Release();
}
