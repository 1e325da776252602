namespace General.Enums
{
    /// <summary>
    /// Members carry no explicit values, so their numbers come from order; add new ones at the end
    /// if numbers are stored. MaxPingForOnlinePlay is separate from DisconnectMaxPing: one limits
    /// matchmaking to bots, the other disconnects. DisconnectByPingEnable switches the
    /// ping-disconnect behaviour that DisconnectMaxPing and DisconnectMaxPingTimeOut describe.
    /// Round duration and lobby close time have Deathmatch and Survival entries only, while the
    /// character cap also has a Polygon entry.
    /// </summary>
    public enum EConfigProperty
    {
        /// <summary>
        ///     Длительность дефматч раунда.
        /// </summary>
        RoomRoundDurationDeathmatch,

        /// <summary>
        ///     Длительность выживания раунда.
        /// </summary>
        RoomRoundDurationSurvival,

        /// <summary>
        ///     Длительность высадки на остров.
        /// </summary>
        RoomLandingAreaDuration,

        /// <summary>
        /// Время до закрытия лобби для матча.
        /// </summary>
        RoomTimeToCloseSurvival,

        /// <summary>
        /// Время до закрытия лобби для деатча.
        /// </summary>
        RoomTimeToCloseDeatmatch,

        /// <summary>
        ///     Флаг включения дебаг билда.
        /// </summary>
        IsDebugBuild,

        /// <summary>
        ///     Награды за убийства в выживании.
        /// </summary>
        SurvivalKillRate,

        /// <summary>
        ///     Стандартная награда за бой в выживании.
        /// </summary>
        SurvivalDefaultBattleReward,

        /// <summary>
        ///     Награды за убийства в дефматче.
        /// </summary>
        DeathmatchKillRate,

        /// <summary>
        ///     Стандартная награда за победу в дефматче.
        /// </summary>
        DeathmatchDefaultBattleReward,

        /// <summary>
        ///     Дистанция отрисовки островов.
        /// </summary>
        CameraGameFar,

        /// <summary>
        ///     Максимально количество игроков на арене для дефматча.
        /// </summary>
        MaxCharactersCountInDeathmatch,

        /// <summary>
        ///     Максимально количество игроков на арене для выживания.
        /// </summary>
        MaxCharactersCountInSurvival,

        /// <summary>
        ///     Максимально количество игроков на арене для полигона.
        /// </summary>
        MaxCharactersCountInPolygon,

        /// <summary>
        ///     Максимальное допустимое значение ping, при значении выше -  отключаемся.
        /// </summary>
        DisconnectMaxPing,

        /// <summary>
        ///     Период в секундах с засечки времени, когда игрок превысил значение ping.
        /// </summary>
        DisconnectMaxPingTimeOut,

        /// <summary>
        ///     Параметр включения и отключения функционала
        ///     отключения при привышении установленного Ping`а.
        /// </summary>
        DisconnectByPingEnable,

        /// <summary>
        ///     Выход в паузу. Таймаут ожидания запрета подключения в лобби.
        /// </summary>
        DisconnectApplicationPauseTimeoutLobby,

        /// <summary>
        ///     Выход в паузу. Таймаут ожидания запрета подключения в игру.
        /// </summary>
        DisconnectApplicationPauseTimeoutGame,

        /// <summary>
        ///     Размер отсчета смерти с краев карты на старте.
        /// </summary>
        DeathAreaStartSize,

        /// <summary>
        ///     Размер отсчета смерти с краев карты на конце.
        /// </summary>
        DeathAreaEndSize,

        /// <summary>
        ///     Скорость отсчета смерти с краев карты.
        /// </summary>
        DeathAreaDecreaseSpeed,

        /// <summary>
        ///     Значение пинга игрока при котором матчмейкинг игрока в онлайне
        ///     возможет только с ботами.
        /// </summary>
        MaxPingForOnlinePlay
    }
}
