internal class ed
{
  private string _fullName;

  public virtual string FullName
  {
    get => this._fullName;
    set => this._fullName = value;
  }

  public ed(string name) => this._fullName = name;
}
