-- Schema of the device's document log database (SalesMobileLogDB.CURRENT_VERSION 1). SQLiteDatabase
-- runs it statement by statement and inserts the __VERSION row just before COMMIT.
BEGIN TRANSACTION;

CREATE TABLE "__VERSION" (
  "SchemaVersion" integer not null ,
  "DateUpdated" bigint not null 
);

CREATE TABLE "logdoc" (
  "id" integer primary key autoincrement not null ,
  "fecha" bigint not null ,
  "tipo" varchar not null ,
  "numero" varchar not null ,
  "data" blob not null ,
  "approvalProblems" varchar 
);

CREATE INDEX "IX_SchemaVersion___VERSION" ON "__VERSION" ("SchemaVersion");

COMMIT;
