using System;
using System.Collections.Generic;

/// <summary>
/// The users of the administration pages (name = title, password = note) in the server's database.
/// </summary>
internal sealed class UserStore
{
    private ConnectionFactory connectionFactory;

    internal UserStore(ConnectionFactory connectionFactory)
    {
        this.connectionFactory = connectionFactory;
    }

    /// <summary>
    /// The user with the name, or null.
    /// </summary>
    internal ConnectionSettings2 ajk(string name)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// All users.
    /// </summary>
    internal List<ConnectionSettings2> ajo()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Adds a user.
    /// </summary>
    internal void ajr(ConnectionSettings2 user)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Saves a changed user.
    /// </summary>
    internal void ajs(ConnectionSettings2 user)
    {
        throw new NotImplementedException();
    }
}
