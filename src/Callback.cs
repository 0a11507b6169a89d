/// <summary>
/// Generic delegate shapes: each Callback returns nothing, and each Function returns T and takes
/// any further type parameters as its arguments.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, W>(T arg1, U arg2, W arg3);

public delegate T Function<T>();
public delegate T Function<T, U>(U arg1);
public delegate T Function<T, U, W>(U arg1, W arg2);
