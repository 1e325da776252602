/*
 * Holds a character's five match counters (kills, deaths, assists and two danger values) and keeps
 * them in step with a shared network property store. A Set call writes the field, raises OnChange,
 * then pushes the value under its string key if a store is attached. Changes arriving from the
 * store go through the matching Update handler, which reads the key back and raises OnChange.
 * Serialize and Deserialize carry the same five values as a colon-separated string.
 */
using System;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using Network.Interfaces;

namespace GameCore.Game.Common.Characters.Containers
{
  public class StatisticContainer : IStatisticContainer
  {
    #region Public properties

    /// <summary>
    /// Raised after any counter changes, whether it was set locally or received from the network
    /// store; Dispose drops every subscriber.
    /// </summary>
    public event Action OnChange;

    public int Kills { get; private set; }

    public int Deaths { get; private set; }

    public int Assists { get; private set; }

    public int InternalDanger { get; private set; }

    public int PublicDanger { get; private set; }

    #endregion

    #region Private fields

    /// <summary>
    /// Each key is used for writing, subscribing and reading back one counter, so changing a key
    /// here changes it in all three places.
    /// </summary>
    private const string KillsKey = "kills";
    private const string DeathsKey = "deaths";
    private const string AssistsKey = "assists";
    private const string InternalDangerKey = "internalDanger";
    private const string PublicDangerKey = "publicDanger";

    /// <summary>
    /// Null until SetNetworkPlayerProperties runs, and while it is null the setters only update
    /// local state.
    /// </summary>
    private INetworkProperties _networkPlayerProperties;

    #endregion
    
    public void SetKills(int kills)
    {
      Kills = kills;
      // Listeners see the new value before it is sent, and they are notified even when no store is
      // attached.
      OnChange?.Invoke();

      if (_networkPlayerProperties == null)
        return;

      _networkPlayerProperties.SetProperty(KillsKey, Kills);
    }

    public void SetDeaths(int deaths)
    {
      Deaths = deaths;
      OnChange?.Invoke();

      if (_networkPlayerProperties == null)
        return;

      _networkPlayerProperties.SetProperty(DeathsKey, Deaths);
    }

    public void SetAssists(int assists)
    {
      Assists = assists;
      OnChange?.Invoke();

      if (_networkPlayerProperties == null)
        return;

      _networkPlayerProperties.SetProperty(AssistsKey, Assists);
    }

    public void SetInternalDanger(int internalDanger)
    {
      InternalDanger = internalDanger;
      OnChange?.Invoke();

      if (_networkPlayerProperties == null)
        return;

      _networkPlayerProperties.SetProperty(InternalDangerKey, InternalDanger);
    }

    public void SetPublicDanger(int publicDanger)
    {
      PublicDanger = publicDanger;
      OnChange?.Invoke();

      if (_networkPlayerProperties == null)
        return;

      _networkPlayerProperties.SetProperty(PublicDangerKey, PublicDanger);
    }

    public void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties)
    {
      // Throwing on null means the setters' null check only covers the case where no store has
      // been attached yet.
      if (networkPlayerProperties == null)
        throw new ArgumentNullException(nameof(networkPlayerProperties));

      _networkPlayerProperties = networkPlayerProperties;
      _networkPlayerProperties.SubscribeChangeProperty(KillsKey, UpdateKillsFromProperties);
      _networkPlayerProperties.SubscribeChangeProperty(DeathsKey, UpdateDeathsFromProperties);
      _networkPlayerProperties.SubscribeChangeProperty(AssistsKey, UpdateAssistsFromProperties);
      _networkPlayerProperties.SubscribeChangeProperty(InternalDangerKey, UpdateInternalDangerFromProperties);
      _networkPlayerProperties.SubscribeChangeProperty(PublicDangerKey, UpdatePublicDangerFromProperties);
    }

    private void UpdateKillsFromProperties()
    {
      var property = _networkPlayerProperties.GetProperty(KillsKey);
      // A missing property leaves the counter unchanged and raises no event; the handler does not
      // write back to the store.
      if (property != null)
      {
        Kills = (int)property;
        OnChange?.Invoke();
      }
    }

    private void UpdateDeathsFromProperties()
    {
      var property = _networkPlayerProperties.GetProperty(DeathsKey);
      if (property != null)
      {
        Deaths = (int)property;
        OnChange?.Invoke();
      }
    }

    private void UpdateAssistsFromProperties()
    {
      var property = _networkPlayerProperties.GetProperty(AssistsKey);
      if (property != null)
      {
        Assists = (int)property;
        OnChange?.Invoke();
      }
    }

    private void UpdateInternalDangerFromProperties()
    {
      var property = _networkPlayerProperties.GetProperty(InternalDangerKey);
      if (property != null)
      {
        InternalDanger = (int)property;
        OnChange?.Invoke();
      }
    }

    private void UpdatePublicDangerFromProperties()
    {
      var property = _networkPlayerProperties.GetProperty(PublicDangerKey);
      if (property != null)
      {
        PublicDanger = (int)property;
        OnChange?.Invoke();
      }
    }

    public string Serialize()
    {
      // Field order must match the indices in Deserialize, for example 3 kills, 1 death, 2
      // assists, 0 and 5 give "3:1:2:0:5".
      return $"{Kills}:{Deaths}:{Assists}:{InternalDanger}:{PublicDanger}";
    }

    public void Deserialize(string value)
    {
      // Null or empty input leaves all counters as they were.
      if (string.IsNullOrEmpty(value))
        return;

      var data = value.Split(':');

      // These assignments neither raise OnChange nor write to the store; fewer than five parts
      // throw IndexOutOfRangeException, and a non-numeric part throws FormatException, possibly
      // after earlier counters were set.
      Kills = int.Parse(data[0]);
      Deaths = int.Parse(data[1]);
      Assists = int.Parse(data[2]);
      InternalDanger = int.Parse(data[3]);
      PublicDanger = int.Parse(data[4]);
    }

    public void Dispose()
    {
      // Clearing the event first means no subscriber is told about anything after disposal.
      OnChange = null;

      if (_networkPlayerProperties != null)
      {
        _networkPlayerProperties.UnSubscribeChangeProperty(KillsKey, UpdateKillsFromProperties);
        _networkPlayerProperties.UnSubscribeChangeProperty(DeathsKey, UpdateDeathsFromProperties);
        _networkPlayerProperties.UnSubscribeChangeProperty(AssistsKey, UpdateAssistsFromProperties);
        _networkPlayerProperties.UnSubscribeChangeProperty(InternalDangerKey, UpdateInternalDangerFromProperties);
        _networkPlayerProperties.UnSubscribeChangeProperty(PublicDangerKey, UpdatePublicDangerFromProperties);
      }
    }
  }
}
