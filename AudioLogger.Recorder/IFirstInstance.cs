/// <summary>
/// Declares one callback, AnotherInstanceCreated, which receives a NextInstanceInfo value from its
/// caller.
/// </summary>
interface IFirstInstance
{
    void AnotherInstanceCreated(NextInstanceInfo info);
}
