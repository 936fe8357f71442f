-- Esquema MariaDB del módulo de control de accesos (tablas, vista VACC_Persona_Lector y filas de referencia).
-- Se puede volver a cargar sobre una base de datos existente: borra y crea de nuevo todas las tablas.
-- Nombres de tablas y columnas exactamente como las entidades de BD (en Linux distinguen mayúsculas).

SET FOREIGN_KEY_CHECKS = 0;
DROP VIEW IF EXISTS VACC_Persona_Lector;
DROP TABLE IF EXISTS ACC_LectorTandaLectores, ACC_LectorPersona, ACC_HistoricoPerfilPersona, ACC_Persona,
  ACC_Ruta_Recurso, ACC_Ruta, ACC_Perfil_Recurso, ACC_Perfil, ACC_TipoRecursoLector, SPEC_Persona, MIG_Migracion,
  PREA_Grupo_Trabajador, PREA_Grupo, REC_Recurso, REC_TipoRecurso, PLA_Zona, PLA_Plaza, PLA_TipoZona, PLA_TipoPlaza,
  CLI_Cliente, TRA_Trabajador, CON_Contacto, CTA_EmpleadoContrata, PAC_Persona, PAC_Imagen, PAC_Calendario, PGT_Modulo;
SET FOREIGN_KEY_CHECKS = 1;

-- ---------------------------------------------------------------- Generales
CREATE TABLE PGT_Modulo (
  ID INT NOT NULL PRIMARY KEY,
  Nombre VARCHAR(100),
  Configuracion LONGTEXT
);

CREATE TABLE PAC_Imagen (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(200),
  Imagen LONGBLOB
);

CREATE TABLE PAC_Calendario (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL
);

-- ---------------------------------------------------------------- Personas
CREATE TABLE PAC_Persona (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100),
  Apellidos VARCHAR(200),
  TelefonoFijo VARCHAR(30),
  TelefonoMovil VARCHAR(30),
  TelefonoTrabajo VARCHAR(30),
  TelefonoAdicional VARCHAR(30),
  IDImagen INT NULL,
  FOREIGN KEY (IDImagen) REFERENCES PAC_Imagen (ID)
);

-- Cliente y trabajador: su ID es el de la persona
CREATE TABLE CLI_Cliente (
  ID INT NOT NULL PRIMARY KEY,
  FOREIGN KEY (ID) REFERENCES PAC_Persona (ID) ON DELETE CASCADE
);

CREATE TABLE TRA_Trabajador (
  ID INT NOT NULL PRIMARY KEY,
  FOREIGN KEY (ID) REFERENCES PAC_Persona (ID) ON DELETE CASCADE
);

-- Contacto (apartado 3003) y empleado de contratas (19004): su ID es el de la persona
CREATE TABLE CON_Contacto (
  ID INT NOT NULL PRIMARY KEY,
  FOREIGN KEY (ID) REFERENCES PAC_Persona (ID) ON DELETE CASCADE
);

CREATE TABLE CTA_EmpleadoContrata (
  ID INT NOT NULL PRIMARY KEY,
  FOREIGN KEY (ID) REFERENCES PAC_Persona (ID) ON DELETE CASCADE
);

CREATE TABLE MIG_Migracion (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Tabla VARCHAR(100) NOT NULL,
  IDQualeto INT NULL,
  IDOrigen VARCHAR(100)
);

-- ---------------------------------------------------------------- Planos y zonas
CREATE TABLE PLA_TipoPlaza (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100)
);

CREATE TABLE PLA_TipoZona (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  Color VARCHAR(6),
  IDImagen INT NULL,
  IDTipoPlaza INT NULL,
  FOREIGN KEY (IDImagen) REFERENCES PAC_Imagen (ID),
  FOREIGN KEY (IDTipoPlaza) REFERENCES PLA_TipoPlaza (ID)
);

CREATE TABLE PLA_Plaza (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100),
  Descripcion VARCHAR(500),
  IDTipoPlaza INT NULL,
  FOREIGN KEY (IDTipoPlaza) REFERENCES PLA_TipoPlaza (ID)
);

CREATE TABLE PLA_Zona (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  Descripcion VARCHAR(500),
  IDPadre INT NULL,
  IDTipoZona INT NOT NULL,
  IDPlaza INT NULL,
  IDImagen INT NULL,
  EsPlano TINYINT(1) NOT NULL DEFAULT 0,
  Posicion INT NOT NULL DEFAULT 0,
  FOREIGN KEY (IDPadre) REFERENCES PLA_Zona (ID),
  FOREIGN KEY (IDTipoZona) REFERENCES PLA_TipoZona (ID),
  FOREIGN KEY (IDPlaza) REFERENCES PLA_Plaza (ID),
  FOREIGN KEY (IDImagen) REFERENCES PAC_Imagen (ID)
);

-- ---------------------------------------------------------------- Recursos
CREATE TABLE REC_TipoRecurso (
  ID INT NOT NULL PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL,
  Referencia VARCHAR(100),
  IDImagen INT NULL,
  FOREIGN KEY (IDImagen) REFERENCES PAC_Imagen (ID)
);

-- Configuracion: objeto de configuración del recurso guardado como XML (direcciones de los dispositivos)
CREATE TABLE REC_Recurso (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100),
  Descripcion VARCHAR(500),
  NSerie VARCHAR(100),
  IDTipoRecurso INT NOT NULL,
  IDZona INT NULL,
  IDPersona INT NULL,
  Configuracion LONGTEXT,
  FOREIGN KEY (IDTipoRecurso) REFERENCES REC_TipoRecurso (ID),
  FOREIGN KEY (IDZona) REFERENCES PLA_Zona (ID),
  FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID)
);

-- ---------------------------------------------------------------- Presencia
CREATE TABLE PREA_Grupo (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100),
  IDPadre INT NULL,
  FOREIGN KEY (IDPadre) REFERENCES PREA_Grupo (ID)
);

CREATE TABLE PREA_Grupo_Trabajador (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDGrupo INT NULL,
  IDTrabajador INT NOT NULL,
  EsResponsable TINYINT(1) NOT NULL DEFAULT 0,
  FOREIGN KEY (IDGrupo) REFERENCES PREA_Grupo (ID),
  FOREIGN KEY (IDTrabajador) REFERENCES TRA_Trabajador (ID)
);

-- ---------------------------------------------------------------- Control de accesos
CREATE TABLE SPEC_Persona (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDPersona INT NOT NULL,
  IDPersonaSPEC INT NOT NULL,
  SolicitarEnroll TINYINT(1) NOT NULL DEFAULT 0,
  FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID)
);

-- Tipos de recurso que son lectores de accesos
CREATE TABLE ACC_TipoRecursoLector (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDTipoRecurso INT NOT NULL,
  FOREIGN KEY (IDTipoRecurso) REFERENCES REC_TipoRecurso (ID)
);

CREATE TABLE ACC_Perfil (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100),
  Descripcion VARCHAR(500),
  IDCalendario INT NULL,
  AsignableAClientes TINYINT(1) NOT NULL DEFAULT 0,
  AsignableATrabajadores TINYINT(1) NOT NULL DEFAULT 0,
  AsignableAContactos TINYINT(1) NOT NULL DEFAULT 0,
  AsignableAContrata TINYINT(1) NOT NULL DEFAULT 0,
  AccesoAZonaPropia TINYINT(1) NOT NULL DEFAULT 0,
  AccesoAZonasMisClientes TINYINT(1) NOT NULL DEFAULT 0,
  TodosLectoresUsanRele2 TINYINT(1) NOT NULL DEFAULT 0,
  CodigoMigracion INT NULL,
  Temporal TINYINT(1) NULL,
  FOREIGN KEY (IDCalendario) REFERENCES PAC_Calendario (ID)
);

CREATE TABLE ACC_Perfil_Recurso (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDPerfil INT NOT NULL,
  IDRecurso INT NOT NULL,
  IDCalendario INT NULL,
  ActivarReleSecundario TINYINT(1) NULL,
  FOREIGN KEY (IDPerfil) REFERENCES ACC_Perfil (ID) ON DELETE CASCADE,
  FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID),
  FOREIGN KEY (IDCalendario) REFERENCES PAC_Calendario (ID)
);

CREATE TABLE ACC_Ruta (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Nombre VARCHAR(100),
  Descripcion VARCHAR(500)
);

CREATE TABLE ACC_Ruta_Recurso (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDRuta INT NOT NULL,
  IDRecurso INT NOT NULL,
  FOREIGN KEY (IDRuta) REFERENCES ACC_Ruta (ID) ON DELETE CASCADE,
  FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID)
);

-- Perfil de accesos de una persona (uno por persona)
CREATE TABLE ACC_Persona (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDPersona INT NOT NULL UNIQUE,
  IDPerfil INT NULL,
  Vigente INT NOT NULL DEFAULT 1,
  FechaInicio DATETIME NULL,
  FechaFin DATETIME NULL,
  AccesoConTelefonoFijo TINYINT(1) NOT NULL DEFAULT 0,
  AccesoConTelefonoMovil TINYINT(1) NOT NULL DEFAULT 0,
  AccesoConTelefonoTrabajo TINYINT(1) NOT NULL DEFAULT 0,
  AccesoConTelefonoAdicional TINYINT(1) NOT NULL DEFAULT 0,
  FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID) ON DELETE CASCADE,
  FOREIGN KEY (IDPerfil) REFERENCES ACC_Perfil (ID)
);

CREATE TABLE ACC_HistoricoPerfilPersona (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDPersona INT NOT NULL,
  IDPerfil INT NULL,
  FechaInicio DATETIME NULL,
  FechaFin DATETIME NULL,
  FechaAsignacion DATETIME NOT NULL,
  FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID) ON DELETE CASCADE,
  FOREIGN KEY (IDPerfil) REFERENCES ACC_Perfil (ID) ON DELETE SET NULL
);

-- Lectores ProfaceX: la persona que el servidor debe cargar en cada lector y las tandas de carga pendientes
CREATE TABLE ACC_LectorPersona (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDRecurso INT NOT NULL,
  IDPersona INT NOT NULL,
  FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID),
  FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID) ON DELETE CASCADE
);

CREATE TABLE ACC_LectorTandaLectores (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  IDRecurso INT NOT NULL,
  IDPersona INT NOT NULL,
  Fecha DATETIME NOT NULL,
  Procesado TINYINT(1) NOT NULL DEFAULT 0,
  FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID),
  FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID) ON DELETE CASCADE
);

-- Lectores por los que puede pasar cada persona: los de su perfil, si la asignación está vigente
CREATE VIEW VACC_Persona_Lector AS
  SELECT DISTINCT AP.IDPersona AS IDPersona, PR.IDRecurso AS IDRecurso
  FROM ACC_Persona AP
  JOIN ACC_Perfil_Recurso PR ON (PR.IDPerfil = AP.IDPerfil)
  WHERE AP.Vigente = 1
    AND (AP.FechaInicio IS NULL OR AP.FechaInicio <= NOW())
    AND (AP.FechaFin IS NULL OR AP.FechaFin >= NOW());

-- ---------------------------------------------------------------- Filas de referencia
INSERT INTO PGT_Modulo (ID, Nombre) VALUES (10001, 'Control de accesos');

INSERT INTO REC_TipoRecurso (ID, Nombre, Referencia) VALUES
  (-10, 'Lector SPEC', 'SPEC'),
  (-11, 'Lector RFID Fenbenia', 'Fenbenia'),
  (-17, 'Lector RFID NX0125', 'NX0125'),
  (-21, 'Lector de accesos', 'LECTOR-21'),
  (-22, 'Lector de accesos', 'LECTOR-22'),
  (-23, 'Lector RFID NX0125 (puerta)', 'NX0125-P'),
  (-24, 'Lector de accesos', 'LECTOR-24'),
  (-49, 'Portero NX0346', 'NX0346'),
  (-78, 'Tarjeta MiFare', 'MIFARE'),
  (-110, 'Simulacro de acceso', 'SIMULACRO'),
  (-505, 'Controlador NX0120', 'NewNX0120'),
  (-506, 'Controlador NX0125', 'NewNX0125'),
  (-507, 'Controlador NX0125 (puerta)', 'NewNX0125-P'),
  (-600, 'Grabador TESA', 'TESA'),
  (-700, 'Portero 2N', '2N'),
  (-800, 'Lector ProfaceX', 'ProfaceX');

INSERT INTO ACC_TipoRecursoLector (IDTipoRecurso) VALUES
  (-10), (-11), (-17), (-21), (-22), (-23), (-24), (-49), (-110), (-505), (-506), (-507), (-700), (-800);

-- Icono de los tipos de recurso en el plano del monitor: una imagen en blanco (marcador de posición)
INSERT INTO PAC_Imagen (Nombre, Imagen) VALUES ('Recurso', UNHEX('89504e470d0a1a0a0000000d49484452000000100000001008060000001ff3ff61000000194944415478da63686868f84f0966183560d4805103868b0100898f7f1f87d7e6c90000000049454e44ae426082'));
UPDATE REC_TipoRecurso SET IDImagen = LAST_INSERT_ID();

-- ---------------------------------------------------------------- Registro de accesos (PAComun)
-- Lo escribe el servidor de accesos: una fila por acceso (momento, persona, lector, zona, sentido, resultado e
-- identificador usado: tarjeta, huella, teléfono...). Lo leen las vistas de informe de PAComun.BuscadoresAccesos.
SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS ACC_RegistroAcceso, ACC_ResultadoAcceso;
SET FOREIGN_KEY_CHECKS = 1;

CREATE TABLE ACC_ResultadoAcceso (
  ID INT NOT NULL PRIMARY KEY,
  Nombre VARCHAR(100) NOT NULL
);

CREATE TABLE ACC_RegistroAcceso (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Fecha DATETIME NOT NULL,
  IDPersona INT NULL,
  IDRecurso INT NULL,
  IDZona INT NULL,
  Sentido TINYINT NOT NULL DEFAULT 1 COMMENT '1 entrada, 2 salida',
  IDResultado INT NOT NULL,
  Identificador VARCHAR(100) NULL,
  INDEX (Fecha),
  INDEX (IDPersona, Fecha),
  FOREIGN KEY (IDPersona) REFERENCES PAC_Persona (ID) ON DELETE SET NULL,
  FOREIGN KEY (IDRecurso) REFERENCES REC_Recurso (ID) ON DELETE SET NULL,
  FOREIGN KEY (IDZona) REFERENCES PLA_Zona (ID) ON DELETE SET NULL,
  FOREIGN KEY (IDResultado) REFERENCES ACC_ResultadoAcceso (ID)
);

INSERT INTO ACC_ResultadoAcceso (ID, Nombre) VALUES
  (1, 'Permitido'),
  (2, 'Denegado: sin permiso'),
  (3, 'Denegado: fuera de horario'),
  (4, 'Denegado: antiPassback'),
  (5, 'Denegado: identificador desconocido');
